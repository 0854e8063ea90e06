/*
 * Maps a row of VUserCards, keyed by PkCardCounter, to an Entity Framework entity whose members
 * are marked for data-contract serialization. It links to a user only through the plain
 * PkUserNumber value, with no navigation property, and its constructor passes RaTable.VAdminUsers
 * to DbBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VUserCards")]
    public  class VUserCard : DbBase
    {
        public VUserCard() : base(RaTable.VAdminUsers) { }

        [Key]
        [DataMember]
        [Column("PkCardCounter")]
        public override int Id { get; set; }

        [DataMember]
        public int? PkUserNumber { get; set; }

        [StringLength(30)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        public int? Blocked { get; set; }

        /// <summary>
        /// The PinCode column is mapped with a limit of six characters.
        /// </summary>
        [StringLength(6)]
        [DataMember]
        public string PinCode { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [StringLength(40)]
        [DataMember]
        public string FieldEx1 { get; set; }

        [StringLength(30)]
        [DataMember]
        public string FieldEx2 { get; set; }

        [StringLength(50)]
        [DataMember]
        public string RegNumber { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public DateTime? ChangedDate { get; set; }

        [StringLength(20)]
        [DataMember]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// StartDate and EndDate are strings of at most 15 characters, not DateTime values, so any
        /// parsing or date comparison has to happen in the code that reads them.
        /// </summary>
        [StringLength(15)]
        [DataMember] public string StartDate { get; set; }

        [StringLength(15)]
        [DataMember]
        public string EndDate { get; set; }

        [StringLength(40)]
        [DataMember]
        public string CardIdentity { get; set; }

        /// <summary>
        /// AsciiCard and PinBlocked are non-nullable ints, unlike Blocked, so a NULL in either
        /// column makes materializing the row fail.
        /// </summary>
        [DataMember]
        public int AsciiCard { get; set; }

        [DataMember]
        public int PinBlocked { get; set; }
    }
}
