namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Item allocations table. 
    /// Note that all references to tables in Booking module begins with Z
    /// </summary>
    [Table("ZBookArea")]
    public class ZBookArea : DbBase
    {
        /// <summary>
        /// Tags instances with RaTable.ZBookArea for behaviour in the base class.
        /// </summary>
        public ZBookArea() : base(RaTable.ZBookArea) { }

        /// <summary>
        /// The key maps to the column Number, not a Pk-prefixed name.
        /// </summary>
        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }

        /// <summary>
        /// The property is FkUnit but the column is Unit; the Unit navigation below depends on this
        /// ForeignKey pairing.
        /// </summary>
        [DataMember]
        [Column("Unit")]
        public int? FkUnit { get; set; }

        /// <summary>
        /// Nullable, so an allocation may have no booking object; it pairs with BookObject.
        /// </summary>
        [DataMember]
        public int? FkBookObject { get; set; }

        /// <summary>
        /// Not used yet.
        /// </summary>
        [DataMember]
        public int? FkCardGroup { get; set; }

        /// <summary>
        /// An 8-character date string.
        /// </summary>
        [DataMember]
        [StringLength(8)]
        public string BookDate { get; set; }

        /// <summary>
        /// Pass and Bits are nullable ints with no range checked here.
        /// </summary>
        [DataMember]
        public int? Pass { get; set; }

        [DataMember]
        public int? Bits { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Nullable, so null is possible as well as 0.
        /// </summary>
        [DataMember]
        public int? State { get; set; }

        /// <summary>
        /// At most 8 characters.
        /// </summary>
        [DataMember]
        [StringLength(8)]
        public string IntervalId { get; set; }

        /// <summary>
        /// Collections and links to other data
        /// </summary>
        #region
        // IsRequired to false to prevent that Collections in query remove unreferenced data

        [DataMember]
        [ForeignKey("FkUnit")]
        public Unit Unit { get; set; }
        
        /// <summary>
        /// Tied to FkBookObject by the ForeignKey attribute; it is null unless loaded.
        /// </summary>
        [DataMember]
        [ForeignKey("FkBookObject")]
        public ZBookObject BookObject { get; set; }

        /// <summary>
        /// Tied to FkCardGroup; it is null whenever that key is null.
        /// </summary>
        [DataMember]
        [ForeignKey("FkCardGroup")]
        public ZBookCardGroup BookCardGroup { get; set; }

        #endregion
    }
}
