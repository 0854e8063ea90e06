/*
 * Entity Framework entity for the Functions table, keyed by its Number column. It holds schedule
 * text (times, time periods, active days) along with priority, type, comment and allocation
 * status. FkUnit and FkAccessGroup are each bound to a navigation, so a Function can load its Unit
 * and AccessGroup rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("Functions")]
    public class Function : DbBase
    {
        public Function() : base(RaTable.Functions)
        {
        }
        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }
        /// <summary>
        /// The foreign-key properties carry an Fk prefix in code but map to the AccessGroup and
        /// Unit columns. Renaming them leaves the columns unchanged, and the navigations can reuse
        /// the column names without clashing.
        /// </summary>
        [DataMember]
        [Column("AccessGroup")]
        public int? FkAccessGroup { get; set; }
        [DataMember]
        [Column("Unit")]
        public int? FkUnit { get; set; }
        /// <summary>
        /// The schedule fields are free text capped at 1000, 300 and 15 characters. Nothing in this
        /// class parses or checks their format.
        /// </summary>
        [DataMember]
        [StringLength(1000)]
        public string Times { get; set; }
        [DataMember]
        [StringLength(300)]
        public string TimePeriods { get; set; }
        [DataMember]
        [StringLength(15)]
        public string Activedays { get; set; }
        [DataMember]
        public int? Priority { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        [StringLength(30)]
        public string Comment { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        public int? AllocStatus { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        #region Navigations

        /// <summary>
        /// Both navigations use nullable keys, so either one can be null when its key is unset or
        /// the related row was not included in the query.
        /// </summary>
        [DataMember]
        [ForeignKey(nameof(FkUnit))]
        public Unit Unit { get; set; }

        [DataMember]
        [ForeignKey(nameof(FkAccessGroup))]
        public AccessGroup AccessGroup { get; set; }

        #endregion Navigations
    }
}
