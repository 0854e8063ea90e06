/*
 * Maps rows of the BookingsMDB table, with the key read from the bookingid column and all other
 * properties named in lower case. It holds no navigation properties, so each booking stands on its
 * own, with dates, times and codes kept as nullable integers.
 */
#pragma warning disable 1591

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{

    [Table("BookingsMDB")]
    public class BookingMDB : DbBase
    {
        public BookingMDB()
            : base(RaTable.BookingMDB)
        { }

        [DataMember]
        [Key]
        [Column("bookingid")]
        public override int Id { get; set; }

        /// <summary>
        /// Without Column attributes, these lower-case property names are used as the column names
        /// just as written.
        /// </summary>
        [DataMember]
        public int? bookingdate { get; set; }

        [DataMember]
        public int? timestart { get; set; }

        [DataMember]
        public int? timestop { get; set; }

        [DataMember]
        public int? accessgroup { get; set; }

        [DataMember]
        [StringLength(64)]
        public string cardidentity { get; set; }

        [DataMember]
        [StringLength(6)]
        public string pincode { get; set; }

        [DataMember]
        public int? timecode { get; set; }

        [DataMember]
        [StringLength(30)]
        public string name { get; set; }

        [DataMember]
        [StringLength(40)]
        public string association { get; set; }

        [DataMember]
        public int? booknumber { get; set; }

        [DataMember]
        public int? timecodetype { get; set; }

        /// <summary>
        /// Capped at 256 characters by StringLength, which Entity Framework uses both for the
        /// column size and for validation before save.
        /// </summary>
        [DataMember]
        [StringLength(256)]
        public string error { get; set; }

        [DataMember]
        [StringLength(20)]
        public string booktype { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
