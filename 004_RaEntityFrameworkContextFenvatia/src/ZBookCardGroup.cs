namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Card group table. 
    /// Note that all references to tables in Booking module begins with Z
    /// </summary>
    [Table("ZBookCardGroups")]
    public class ZBookCardGroup : DbBase
    {
        /// <summary>
        /// Tags instances with RaTable.ZBookCardGroup for behaviour in the base class.
        /// </summary>
        public ZBookCardGroup() : base(RaTable.ZBookCardGroup) { }

        /// <summary>
        /// Maps to the PkCardGroup column.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkCardGroup")]
        public override int Id { get; set; }

        /// <summary>
        /// CardGroupName allows 30 characters and Name allows 20; the two have separate limits.
        /// </summary>
        [DataMember]
        [StringLength(30)]
        public string CardGroupName { get; set; }

        /// <summary>
        /// At most 20 characters, shorter than CardGroupName.
        /// </summary>
        [DataMember]
        [StringLength(20)]
        public string Name { get; set; }

        /// <summary>
        /// Unbounded ntext.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        /// <summary>
        /// v2.0
        /// Used if MultiCard is used
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string AccessMonth { get; set; }

        /// <summary>
        /// v2.0
        /// Used if MultiCard is used
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string AccessMonthSum { get; set; }

        /// <summary>
        /// v2.0
        /// Used if MultiCard is used
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string AccessMax { get; set; }

        /// <summary>
        /// v2.0
        /// Used if MultiCard is used
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string AccessCount { get; set; }

        /// <summary>
        /// v2.51
        /// This named Message2(cardgroup message)
        /// show additional info to the user or operator
        /// </summary>
        [DataMember]
        [StringLength(1000)]
        public string Message { get; set; }

        /// <summary>
        /// Pairs with the User navigation below through the ForeignKey attribute.
        /// </summary>
        [DataMember]
        public int? FkUser { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// At most 100 characters.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// The security field is set to value 1 to reserve a new entry. This mechanism is called flaging for reservation. This makes systems with many concurrent users to avoide double allocation and increases the performance.
        /// </summary>
        [DataMember]
        public int? AllocStatus { get; set; }

        /// <summary>
        /// Nullable int with no range enforced here.
        /// </summary>
        [DataMember]
        public int? RaSystem { get; set; }

        /// <summary>
        /// Nullable card type id with no navigation property.
        /// </summary>
        [DataMember]
        public int? CardType { get; set; }

        /// <summary>
        /// Overrides the base security-group bytes and caps them at 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// ReadInfoMsg, RemindPass and RemindMachine are nullable ints, so null is distinct from 0.
        /// </summary>
        [DataMember]
        public int? ReadInfoMsg { get; set; }

        /// <summary>
        /// V2.49
        /// </summary>
        [DataMember]
        public int? RemindPass { get; set; }

        /// <summary>
        /// V2.49
        /// </summary>
        [DataMember]
        public int? RemindMachine { get; set; }

        /// <summary>
        /// V2.54 balance saldo, the balance in card group
        /// </summary>
        [DataMember]
        public double? Balance { get; set; }

        /// <summary>
        /// A 14-character string, matching the yyyymmddhhmmss stamp layout.
        /// </summary>
        [DataMember]
        [StringLength(14)]
        public string LastCalc { get; set; }

        #region Collections and links to other data
        // removed virtual - prevent cached values, should be captured with eager loading

        [DataMember]
        [ForeignKey("FkUser")]
        public User User { get; set; }

        /// <summary>
        /// all items belonging to this card group
        /// </summary>
        [DataMember]
        public ICollection<Card> Cards { get; set; }

        /// <summary>
        /// Collection without a foreign-key attribute, so the relationship is set by convention or
        /// configuration.
        /// </summary>
        [DataMember]
        public ICollection<AccessGroup> AccessGroups { get; set; }

        #endregion
    }
}
