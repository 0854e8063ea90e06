/*
 * Maps the TimeCode table, keyed by PkTimeCode, to a code record holding keys for a unit, user and
 * card, a time window, a use count, a set of short flags, an optional pin code and token, and
 * stored security group bytes.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("TimeCode")]
    public class TimeCode : DbBase
    {
        public TimeCode() : base(RaTable.TimeCode) { }

        [Key]
        [DataMember]
        [Column("PkTimeCode")]
        public override int Id { get; set; }

        /// <summary>
        /// FkUnit, FkUser and FkCard are non-nullable, so every row needs all three values, and no
        /// navigation property resolves them.
        /// </summary>
        [DataMember]
        public int FkUnit { get; set; }

        [DataMember]
        public int FkUser { get; set; }

        [DataMember]
        public int FkCard { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public short Status { get; set; }

        /// <summary>
        /// Both ends of the window are nullable DateTime values, unlike the text dates kept by
        /// PinCode.
        /// </summary>
        [DataMember]
        public DateTime? TimeStart { get; set; }

        [DataMember]
        public DateTime? TimeEnd { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public short DoorUnlocked { get; set; }

        [DataMember]
        public short EnableCode { get; set; }

        [DataMember]
        public short FollowCard { get; set; }

        [DataMember]
        public short OnlyOnce { get; set; }

        [DataMember]
        public short Disability { get; set; }

        /// <summary>
        /// Up to ten characters, wider than the six allowed for PinCode.Code.
        /// </summary>
        [StringLength(10)]
        [DataMember]
        public string PinCode { get; set; }

        [StringLength(100)]
        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public DateTime? CreateDate { get; set; }

        [DataMember]
        public short Deleted { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [StringLength(100)]
        [DataMember]
        public string Description { get; set; }
    }
}
