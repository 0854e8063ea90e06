/*
 * Entity Framework entity for IAlarmTypes, keyed by the Number column. It holds a name, type,
 * ntext options, the stamp and security columns, and a WavName string with WavData bytes.
 * FkConnection backs the Connection navigation, and no member carries [DataMember].
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("IAlarmTypes")]
    public class IAlarmType : DbBase
    {
        public IAlarmType() : base(RaTable.IAlarmTypes)
        {

        }
        [Key]
        [Column("Number")]
        public override int Id
        { get; set; }

        /// <summary>
        /// FkConnection is the key for the Connection navigation declared below.
        /// </summary>
        public int? FkConnection { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        public int? Type { get; set; }

        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [StringLength(100)]
        public string RaStamp { get; set; }

        [StringLength(100)]
        public string RaSecurityField { get; set; }

        public int? RaSystem { get; set; }
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [StringLength(100)]
        public string WavName { get; set; }

        /// <summary>
        /// WavData maps to the image column type, so the whole byte array is read with the entity
        /// whenever an IAlarmType row is loaded without a projection.
        /// </summary>
        [Column(TypeName = "image")]
        public byte[] WavData { get; set; }

        #region Navigations
        /// <summary>
        /// Connection is null when FkConnection is unset or the navigation was not loaded.
        /// </summary>
        [ForeignKey(nameof(FkConnection))]
        public Connection Connection { get; set; }
        #endregion Navigations

    }
}
