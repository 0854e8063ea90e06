/*
 * Entity Framework entity for IAlarmReceivers, keyed by the Number column. It holds a name, type,
 * an address of up to 50 characters, ntext options and the stamp and security columns. The
 * nullable RaSystem column also serves as the key for the System navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmReceivers")]
    public class IAlarmReceiver : DbBase
    {
        public IAlarmReceiver() : base(RaTable.IAlarmReceivers)
        {

        }

        [Key]
        [Column("Number")]
        [DataMember]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        public int? Type { get; set; }

        [DataMember]
        [StringLength(50)]
        public string Address { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }
        [DataMember]
        public int? RaSystem { get; set; }
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        #region Navigations
        /// <summary>
        /// Inside this class nameof(RaSystem) resolves to the integer property, not the RaSystem
        /// type, so that column keys the navigation. This navigation has no [DataMember], although
        /// every scalar member has one.
        /// </summary>
        [ForeignKey(nameof(RaSystem))]
        public RaSystem System { get; set; }
        #endregion Navigations
    }
}
