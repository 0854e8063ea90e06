/*
 * Entity Framework entity for IAlarmOutputTypes, shaped like IAlarmInputType. It has a single
 * IAlarmType1 value in place of the ON/OFF pair and no resistor-level column. No member carries
 * [DataMember], and no navigation is declared.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmOutputTypes")]
    public class IAlarmOutputType : DbBase
    {
        public IAlarmOutputType() : base(RaTable.IAlarmOutputTypes)
        {
        }

        [Key]
        [Column("Number")]
        public override int Id { get; set; }

        [StringLength(30)]
        public string Name { get; set; }

        public int? FkConnection { get; set; }
        public int? Type { get; set; }

        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        /// <summary>
        /// IAlarmType1 is a plain nullable integer, and no relationship is declared for it here.
        /// </summary>
        public int? IAlarmType1 { get; set; }

        [StringLength(100)]
        public string RaStamp { get; set; }

        [StringLength(100)]
        public string RaSecurityField { get; set; }

        public int? RaSystem { get; set; }

        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
