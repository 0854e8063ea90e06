/*
 * Maps the Report table to a DbBase entity for a named report, with its binary content in an image
 * column, a file path of up to 255 characters, and stamp and security fields.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("Report")]
    public class Report : DbBase
    {
        public Report() : base(RaTable.Report) { }

        /// <summary>
        /// DatabaseGenerated None means the database does not assign the Number key, so callers
        /// must set Id before inserting a row.
        /// </summary>
        [DataMember]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        [StringLength(30)]
        public string ReportName { get; set; }
        [DataMember]
        [Column(TypeName = "image")]
        public byte[] ReportBlob { get; set; }
        [DataMember]
        [StringLength(255)]
        public string ReportFile { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        /// <summary>
        /// Unlike in Relation, this override is mapped here, and MaxLength limits it to 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
