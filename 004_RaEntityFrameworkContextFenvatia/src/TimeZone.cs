/*
 * Maps the TimeZones table to a DbBase entity for a named time zone, storing its active days,
 * times and time periods as length-limited strings alongside allocation status and system codes.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Within this namespace the class name TimeZone takes precedence, but code that also imports
    /// System may have to qualify it to avoid ambiguity with System.TimeZone.
    /// </summary>
    [Table("TimeZones")]
    public class TimeZone : DbBase
    {
        public TimeZone() : base(RaTable.TimeZone) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }
        [DataMember]
        [StringLength(20)]
        public string ActiveDays { get; set; }
        [DataMember]
        [StringLength(1000)]
        public string Times { get; set; }
        [DataMember]
        [StringLength(300)]
        public string TimePeriods { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        public int? AllocStatus { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
