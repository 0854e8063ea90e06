/*
 * Entity Framework entity for IAlarmInputTypes, keyed by the Number column. It holds a name,
 * connection and type numbers, ntext options, separate ON and OFF type values and a resistor-level
 * value. Unlike most entities here, none of its members carry [DataMember], and it declares no
 * navigations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmInputTypes")]
    public class IAlarmInputType : DbBase
    {
        public IAlarmInputType() : base(RaTable.IAlarmInputTypes)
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
        /// IAlarmTypeON and IAlarmTypeOFF are two independent nullable integers with no ForeignKey,
        /// so either one can be set without the other.
        /// </summary>
        public int? IAlarmTypeON { get; set; }
        public int? IAlarmTypeOFF { get; set; }

        [StringLength(100)]
        public string RaStamp { get; set; }

        [StringLength(100)]
        public string RaSecurityField { get; set; }

        public int? RaSystem { get; set; }

        public int? FkResistorLevel { get; set; }

        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
