/*
 * Maps RegisterAlloc rows, keyed by PkNumber, to records that refer to a card, access group,
 * message, unit, card group or color theme by plain nullable keys, plus a sync index, a delete
 * marker and ntext data.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RegisterAlloc")]
    public class RegisterAlloc : DbBase
    {
        public RegisterAlloc() : base(RaTable.RegisterAlloc) { }

        [DataMember]
        [Key]
        [Column("PkNumber")]
        public override int Id { get; set; }

        [DataMember]
        public int? Type { get; set; }

        /// <summary>
        /// None of these Fk columns has a navigation property or ForeignKey attribute, so nothing
        /// in this class ties them to other entities.
        /// </summary>
        [DataMember]
        public int? FkCard { get; set; }

        [DataMember]
        public int? FkAccessGroup { get; set; }

        [DataMember]
        public int? FkMessage { get; set; }

        [DataMember]
        public int? FkUnit { get; set; }

        [DataMember]
        public int? SyncIndex { get; set; }

        [DataMember]
        public int? Deleted { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string RaData { get; set; }

        [DataMember]
        public int? FkCardGroup { get; set; }

        [DataMember]
        public int? FkColorTheme { get; set; }

        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
