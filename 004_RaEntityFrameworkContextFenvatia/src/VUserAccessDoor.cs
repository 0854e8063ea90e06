/*
 * Maps rows of VUserAccessDoors, keyed by a single int CompositeId column, to an entity that
 * combines a unit's fields (PkUnitNumber, Name, Pos, Type, State) with a user number and one
 * access entry. Its constructor passes RaTable.VAdminUsers to DbBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VUserAccessDoors")]
    public class VUserAccessDoor : DbBase
    {
        public VUserAccessDoor() : base(RaTable.VAdminUsers) { }

        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        [DataMember]
        public int PkUnitNumber { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Pos { get; set; }

        [StringLength(50)]
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// State, RaSystem, AccessNumber, AccessType, PkUserNumber and KeyboardActive are
        /// non-nullable ints, so a NULL in any of their columns makes EF fail to materialize the
        /// row. NextTimeCode is the only nullable value.
        /// </summary>
        [DataMember]
        public int State { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public string AccessName { get; set; }

        [DataMember]
        public int AccessNumber { get; set; }

        [DataMember]
        public int AccessType { get; set; }

        [DataMember]
        public int PkUserNumber { get; set; }

        [DataMember]
        public DateTime? NextTimeCode { get; set; }

        [DataMember]
        public int KeyboardActive { get; set; }
    }
}
