/*
 * Maps the BookingUsers table: a name, an association and a removal flag per row, keyed on
 * PrimaryKey.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("BookingUsers")]
    public class BookingUser : DbBase
    {
        public BookingUser()
            : base(RaTable.BookingUser)
        { }

        [DataMember]
        [Key]
        [Column("PrimaryKey")]
        public override int Id { get; set; }
        
        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(40)]
        public string Association { get; set; }

        /// <summary>
        /// Unlike the nullable Remove on BookingCard, this byte cannot be null and is 0 on a new
        /// instance.
        /// </summary>
        [DataMember]
        public byte Remove { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
