/*
 * Maps rows of VUserDoorAccess to an entity that pairs a user number and a unit number with one
 * access entry. It is keyed by a single int CompositeId column and passes RaTable.VAdminUsers to
 * DbBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VUserDoorAccess")]
    public class VUserDoorAccess : DbBase
    {
        public VUserDoorAccess() : base(RaTable.VAdminUsers) { }

        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        [DataMember]
        public int PkUserNumber { get; set; }

        [DataMember]
        public int PkUnitNumber { get; set; }

        [DataMember]
        public string AccessName { get; set; }

        [DataMember]
        public int AccessNumber { get; set; }

        [DataMember]
        public int AccessType { get; set; }

        /// <summary>
        /// Times is held as one string of up to 2000 characters, so any per-time structure lives
        /// inside that text and has to be parsed by its readers.
        /// </summary>
        [StringLength(2000)]
        [DataMember]
        public string Times { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
