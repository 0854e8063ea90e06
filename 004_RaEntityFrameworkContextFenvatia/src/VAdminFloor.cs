/*
 * Maps one row of the VAdminFloors table to an Entity Framework entity whose members are also
 * marked for data-contract serialization. The constructor passes RaTable.VAdminFloors to DbBase,
 * and the class overrides its Id and RaSecurityGroups members.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VAdminFloors")]
    public class VAdminFloor : DbBase
    {
        public VAdminFloor() : base(RaTable.VAdminFloors) { }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DataMember]
        [Column("PkFloor")]
        public override int Id { get; set; }

        [StringLength(50)]
        [DataMember]
        public string FloorName { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaSecurityField { get; set; }

        [DataMember(IsRequired = false)]
        public ICollection<VAdminUser> Users { get; set; }
    }
}
