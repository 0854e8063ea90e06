/*
 * Entity Framework entity for one row of the Events table, keyed by the Number column. A row
 * carries a unit, a text time, a required type, a set of numeric and text parameters, options,
 * priority and a group name. Two of its columns are ntext, and its security groups are not
 * persisted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("Events")]
    public class Event : DbBase
    {
        public Event() : base(RaTable.Events)
        {
        }
        /// <summary>
        /// Id is the key but reads and writes the Number column, so raw SQL must use Number.
        /// </summary>
        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        [DataMember]
        public int? Unit { get; set; }
        /// <summary>
        /// EventTime is stored as text of at most 15 characters rather than as a date type, so any
        /// ordering or comparison in queries is a string comparison.
        /// </summary>
        [DataMember]
        [StringLength(15)]
        public string EventTime { get; set; }
        /// <summary>
        /// Apart from Id, Type is the only non-nullable column here, so Entity Framework treats it
        /// as required and writes 0 when it is never set.
        /// </summary>
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int? Param1 { get; set; }
        [DataMember]
        public int? Param2 { get; set; }
        [DataMember]
        public int? Param3 { get; set; }
        [DataMember]
        [StringLength(500)]
        public string Param4 { get; set; }
        [DataMember]
        public int? FkParam { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        [StringLength(100)]
        public string ParamEx { get; set; }
        [DataMember]
        public int? FkParam2 { get; set; }
        /// <summary>
        /// SignText and Attendance map to the ntext column type instead of a length-capped string.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string SignText { get; set; }
        [DataMember]
        public int? Options { get; set; }
        [DataMember]
        [Column(TypeName = "ntext")]
        public string Attendance { get; set; }
        [DataMember]
        public int? Priority { get; set; }
        [DataMember]
        [StringLength(100)]
        public string GroupName { get; set; }
        /// <summary>
        /// [NotMapped] means this inherited array has no column and is never saved with an Event.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
