/*
 * Maps the Schedules table to a DbBase entity for a named schedule, with integer start and end
 * dates, a four-character start time, last and next run strings, a status code, and units, path
 * and option text in ntext columns.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [Table("Schedules")]
    public class Schedule : DbBase
    {
        public Schedule() : base(RaTable.Schedule) { }

        /// <summary>
        /// Id is read from the PKSchedule column, and because no DatabaseGenerated attribute is
        /// set, the int key follows the convention of being generated by the database.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PKSchedule")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(25)]
        public string ScheduleName { get; set; }
        [DataMember]
        public int? StartDate { get; set; }
        [DataMember]
        [StringLength(4)]
        public string StartTime { get; set; }
        [DataMember]
        public int? EndDate { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Units { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Path { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }
        /// <summary>
        /// LastRun and NextRun are strings of at most 12 characters rather than date types, so
        /// callers do any conversion themselves.
        /// </summary>
        [DataMember]
        [StringLength(12)]
        public string LastRun { get; set; }
        [DataMember]
        [StringLength(12)]
        public string NextRun { get; set; }
        [DataMember]
        public int? Status { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string OptionsEx { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
