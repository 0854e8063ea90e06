/*
 * Maps a row of VAdminUnits to an Entity Framework entity whose members are marked for
 * data-contract serialization, tied to RaTable.VAdminUnits through the DbBase constructor. Almost
 * every column is nullable, so a new instance saves NULL for anything left unset. Related access
 * groups are reached through the AccessGroups navigation collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VAdminUnits")]
    public class VAdminUnit : DbBase
    {
        public VAdminUnit() : base(RaTable.VAdminUnits) { }

        /// <summary>
        /// Unlike VAdminFloor, Id has no DatabaseGenerated option, so by default EF applies its
        /// convention for an int key and expects the database to generate PkUnitNumber on insert.
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkUnitNumber")]
        public override int Id { get; set; }

        [DataMember]
        public int? ConNumber { get; set; }

        [StringLength(50)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? BusType { get; set; }

        /// <summary>
        /// ntext is a SQL Server Unicode large-text type, so these columns have no length cap,
        /// unlike the StringLength-limited ones.
        /// </summary>
        [Column(TypeName = "ntext")]
        [DataMember]
        public string Options { get; set; }

        [DataMember]
        public int? Parent { get; set; }

        [StringLength(20)]
        [DataMember]
        public string Pos { get; set; }

        [StringLength(50)]
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int? Version { get; set; }

        [DataMember]
        public int? State { get; set; }

        [StringLength(1000)]
        [DataMember]
        public string Information { get; set; }

        [StringLength(200)]
        [DataMember]
        public string LastEvent { get; set; }

        [StringLength(100)]
        [DataMember]
        public string Other { get; set; }

        [DataMember]
        public int? RaSystem { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }

        [DataMember]
        public int? AllocStatus { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string ConfigOptions { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string EventOptions { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string EventInfoText { get; set; }

        [StringLength(300)]
        [DataMember]
        public string FkRemoteObjectActivate { get; set; }

        [StringLength(300)]
        [DataMember]
        public string FkRemoteObjectAccessOne { get; set; }

        [StringLength(300)]
        [DataMember]
        public string FkRemoteObjectAccessTwo { get; set; }

        [DataMember]
        public int? FkPhoneUnit { get; set; }

        [DataMember]
        public int? IAlarmRefsOK { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string PortInfo { get; set; }

        [Column(TypeName = "ntext")]
        [DataMember]
        public string ReaderConfig { get; set; }

        [DataMember]
        public int? OpcNodeId { get; set; }

        [DataMember]
        public int? OpcDoorNodeId { get; set; }

        [DataMember]
        public int? ApiDoorAccess { get; set; }

        /// <summary>
        /// ChangedBy and CreatedBy have no StringLength, so EF maps them to the provider's
        /// unbounded string type. Nothing in this class fills the four audit fields, so whoever
        /// saves the unit has to set them.
        /// </summary>
        [DataMember]
        public string ChangedBy { get; set; }

        [DataMember]
        public DateTime? ChangedDate { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// The collection is neither initialized nor virtual, so it stays null until it is loaded
        /// eagerly or explicitly; check for null before enumerating it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<VAdminAccessGroup> AccessGroups { get; set; }
    }
}
