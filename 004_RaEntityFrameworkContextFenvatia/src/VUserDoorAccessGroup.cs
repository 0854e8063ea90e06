/*
 * Maps rows of VUserDoorAccessGroups to an entity shaped like VUserDoorAccess but without a unit
 * number or Times, so each row ties a user number to one access entry. It is keyed by a single int
 * CompositeId column and passes RaTable.VAdminUsers to DbBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VUserDoorAccessGroups")]
    public class VUserDoorAccessGroup : DbBase
    {
        public VUserDoorAccessGroup() : base(RaTable.VAdminUsers) { }

        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        [DataMember]
        public int PkUserNumber { get; set; }

        [DataMember]
        public string AccessName { get; set; }

        [DataMember]
        public int AccessNumber { get; set; }

        [DataMember]
        public int AccessType { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
