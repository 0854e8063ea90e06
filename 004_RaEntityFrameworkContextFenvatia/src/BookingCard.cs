/*
 * Maps one row of the BookingCards table to an entity derived from DbBase, passing
 * RaTable.BookingCard to the base constructor. Most columns are nullable, and User is loaded
 * through the FkUserNumber foreign key.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("BookingCards")]
    public class BookingCard : DbBase
    {
        public BookingCard()
            : base(RaTable.BookingCard)
        { }

        /// <summary>
        /// The key column is PrimaryKey; an int key with no DatabaseGenerated setting is treated by
        /// Entity Framework convention as store-generated.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PrimaryKey")]
        public override int Id { get; set; }

        [DataMember]
        public int? FkUserNumber { get; set; }

        [DataMember]
        [StringLength(64)]
        public string CardIdentity { get; set; }

        [DataMember]
        [StringLength(6)]
        public string PinCode { get; set; }

        [DataMember]
        public int? TimeCode { get; set; }

        [DataMember]
        [StringLength(1000)]
        public string TimeBookings { get; set; }

        [DataMember]
        public byte? Remove { get; set; }
        
        [DataMember]
        public int? TimeCodeType { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(20)]
        public string BookType { get; set; }

        [DataMember]
        public int? UsesFkBookingCard { get; set; }

        [DataMember]
        public int? BookingsCount { get; set; }
        
        /// <summary>
        /// NotMapped gives this override no column, so its value is never saved or loaded with the
        /// row.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// FkUserNumber is nullable, so the relationship is optional and a null key leaves User
        /// empty.
        /// </summary>
        [DataMember]
        [ForeignKey("FkUserNumber")]
        public User User { get; set; }
    }
}
