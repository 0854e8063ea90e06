namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Visitor data with dates and times held as fixed-length strings rather than DateTime.
    /// </summary>
    [Table("Visitors")]
    public class Visitor : DbBase
    {
        /// <summary>
        /// Tags instances with RaTable.Visitors for behaviour in the base class.
        /// </summary>
        public Visitor() : base(RaTable.Visitors)
        {
        }

        /// <summary>
        /// Maps to the PkVisitor column.
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkVisitor")]
        public override int Id { get; set; }

        /// <summary>
        /// Stored as a nullable int id, not as a name.
        /// </summary>
        [DataMember]
        public int? Company { get; set; }

        [DataMember]
        [StringLength(50)]
        public string FirstName { get; set; }

        [DataMember]
        [StringLength(50)]
        public string LastName { get; set; }

        /// <summary>
        /// Stored as a nullable id; no navigation property to VisitorCategory is declared.
        /// </summary>
        [DataMember]
        public int? VisitorCategory { get; set; }

        /// <summary>
        /// If the visitor has a card issued(attached) to it, 
        /// this field will contain number of the card
        /// </summary>
        [DataMember]
        public int? FkUser { get; set; }

        /// <summary>
        /// Nullable, so a missing state is stored as null, not 0.
        /// </summary>
        [DataMember]
        public int? State { get; set; }

        /// <summary>
        /// This field holds extra visitor information entered in the Extra section when the visitor was created.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Extra { get; set; }

        /// <summary>
        /// Text card identifier of up to 50 characters, kept apart from the numeric FkUser.
        /// </summary>
        [DataMember]
        [StringLength(50)]
        public string CardId { get; set; }

        /// <summary>
        /// This field can contain a start limit for the visitors time. It is used to make it possible 
        /// to create pre-allocated visitor cards that are later activated. 
        /// This field can be used with guard checkpoints to supervise the rules set by it.
        /// Date Format ( “YYYYMMDD” )
        /// </summary>
        [DataMember]
        [StringLength(8)] // sysTypes.len = 8
        public string StartDate { get; set; }

        /// <summary>
        /// Uses the same 8-character YYYYMMDD string format as StartDate, for example 20240131; a
        /// wider value fails validation.
        /// </summary>
        [DataMember]
        [StringLength(8)] // sysTypes.len = 8
        public string EndDate { get; set; }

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
        /// Nullable folder id; no navigation property to Folder is declared here.
        /// </summary>
        [DataMember]
        public int? FkFolder { get; set; }

        /// <summary>
        /// AGStart and AGEnd are nullable ints; AGAccess holds unbounded ntext.
        /// </summary>
        [DataMember]
        public int? AGStart { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string AGAccess { get; set; }

        [DataMember]
        public int? AGEnd { get; set; }

        [DataMember]
        public int? UseCard { get; set; }

        /// <summary>
        /// At most 6 characters.
        /// </summary>
        [DataMember]
        [StringLength(6)]
        public string CardPIN { get; set; }

        [DataMember]
        [StringLength(200)]
        public string Comment { get; set; }

        /// <summary>
        /// CheckInTime, CheckOutTime and RegisterTime are 14-character strings, matching the
        /// yyyymmddhhmmss layout, for example 20240131154500.
        /// </summary>
        [DataMember]
        [StringLength(14)]
        public string CheckInTime { get; set; }

        [DataMember]
        [StringLength(14)]
        public string CheckOutTime { get; set; }

        [DataMember]
        [StringLength(14)]
        public string RegisterTime { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        /// <summary>
        /// Navigation to the visited user; no ForeignKey attribute ties it to FkUser, so the column
        /// it maps to is set by convention or configuration.
        /// </summary>
        [DataMember]
        public User Visiting { get; set; }
    }

}
