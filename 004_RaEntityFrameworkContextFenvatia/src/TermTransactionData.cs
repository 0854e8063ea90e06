/*
 * Maps the TermTransactionData table to a DbBase entity for a typed transaction, with integer
 * start and end times, a cost, a text parameter of up to 100 characters, and nullable references
 * to a card group and a period.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("TermTransactionData")]
    public class TermTransactionData : DbBase
    {
        public TermTransactionData() : base(RaTable.TermTransactionData) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public int? StartTime { get; set; }
        [DataMember]
        public int? EndTime { get; set; }
        [DataMember]
        public int? Cost { get; set; }
        [DataMember]
        [StringLength(100)]
        public string TextParam { get; set; }
        [DataMember]
        public int? FkCardGroup { get; set; }
        [DataMember]
        public int? FkPeriod { get; set; }
        /// <summary>
        /// NotMapped keeps this override out of the table, while DataMember still marks it for
        /// data-contract serialization.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
