namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Booking item table. 
    /// Note that all references to tables in Booking module begins with Z
    /// </summary>
    [Table("ZBookObjects")]
    public class ZBookObject : DbBase
    {
        /// <summary>
        /// Tags instances with RaTable.ZBookObject for behaviour in the base class.
        /// </summary>
        public ZBookObject() : base(RaTable.ZBookObject) { }

        /// <summary>
        /// Maps to the PkObject column.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkObject")]
        public override int Id { get; set; }

        /// <summary>
        /// At most 40 characters.
        /// </summary>
        [DataMember]
        [StringLength(40)]
        public string Name { get; set; }

        /// <summary>
        /// Options and Cmis are both unbounded ntext.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        /// <summary>
        /// This field holds a description of the booking item.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Cmis { get; set; }

        /// <summary>
        /// Pairs with the BookObjectType navigation through its ForeignKey attribute.
        /// </summary>
        [DataMember]
        public int? FkObjectType { get; set; }

        /// <summary>
        /// A plain nullable int with no navigation property, unlike the FkUnit and Unit pair in
        /// ZBookArea.
        /// </summary>
        [DataMember]
        public int? Unit { get; set; }

        /// <summary>
        /// Nullable id with no navigation property.
        /// </summary>
        [DataMember]
        public int? FkConNr { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Not in use
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// AllocStatus and RaSystem are nullable ints, so null is distinct from 0.
        /// </summary>
        [DataMember]
        public int? AllocStatus { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        /// <summary>
        /// Overrides the base security-group bytes and caps them at 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Pairs with the DebPriceList navigation through the ForeignKey attribute below.
        /// </summary>
        [DataMember]
        public int? FkDEBPriceList { get; set; }

        /// <summary>
        /// Collections and links to other data
        /// </summary>
        #region
        // IsRequired to false to prevent that Collections in query remove unreferenced data

        [DataMember]
        [ForeignKey("FkDEBPriceList")]
        public DEBPriceList DebPriceList { get; set; }

        /// <summary>
        /// Tied to FkObjectType; it stays null when that key is null.
        /// </summary>
        [DataMember]
        [ForeignKey("FkObjectType")]
        public ZBookObjectType BookObjectType { get; set; }

        #endregion
    }
}
