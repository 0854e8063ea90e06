/*
 * Maps each row of the VElsDebTransactions table to a transaction entity with user, period, unit
 * and booking-object references, time strings, price figures, state and stamp data. Every column
 * except the key is nullable here, so rows with missing values still load. The DataMember
 * attributes expose each property to data-contract serialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els
{
    [Table("VElsDebTransactions")]
    public class VElsDebTransaction : DbBase
    {
        public VElsDebTransaction() : base(RaTable.VElsDebTransactions)
        {
        }

        /// <summary>
        /// The inherited Id key is bound to the PkDebTransaction column.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkDebTransaction")]
        public override int Id { get; set; }

        [DataMember]
        public int? FkUser { get; set; }

        [DataMember]
        public int? FkPeriod { get; set; }

        [DataMember]
        public int? Type { get; set; }

        /// <summary>
        /// Times are kept as strings of at most 14 characters, not as DateTime, so any parsing
        /// happens outside this class.
        /// </summary>
        [DataMember]
        [StringLength(14)]
        public string StartTime { get; set; }

        [DataMember]
        [StringLength(14)]
        public string EndTime { get; set; }

        [DataMember]
        public int? FkELSUnit { get; set; }

        [DataMember]
        public int? Pass { get; set; }

        [DataMember]
        public double? APrice { get; set; }

        [DataMember]
        public double? Amount { get; set; }

        [DataMember]
        public double? Price { get; set; }

        [DataMember]
        public int? TransactionState { get; set; }

        /// <summary>
        /// Mapped to the ntext column type, so event text has no length cap here.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Events { get; set; }

        [DataMember]
        [StringLength(50)]
        public string PriceCause { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Overrides the base security-group bytes with a 32-byte maximum for this table.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int? FkBookObject { get; set; }

        /// <summary>
        /// PassTime is a string capped at 9 characters, shorter than the 14 allowed for the start,
        /// end and transaction times.
        /// </summary>
        [DataMember]
        [StringLength(9)]
        public string PassTime { get; set; }

        [DataMember]
        public int? Options { get; set; }

        [DataMember]
        [StringLength(50)]
        public string TypeText { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [DataMember]
        [StringLength(14)]
        public string TransactionTime { get; set; }

        [DataMember]
        public double? UserBalance2 { get; set; }

        [DataMember]
        public int? Triangle { get; set; }

        [DataMember]
        public int? TriangleDiscount { get; set; }

        [DataMember]
        public string ExtraText { get; set; }
    }
}
