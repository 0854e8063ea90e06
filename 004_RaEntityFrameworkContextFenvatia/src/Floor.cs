/*
 * Entity Framework entity for Floors, holding a name, stamp and security columns. It also has two
 * collection navigations to the User and VElsUser rows tied to each floor.
 */
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("Floors")]
    public class Floor: DbBase
    {
        public Floor() : base(RaTable.Floors)
        {
        }
        /// <summary>
        /// DatabaseGeneratedOption.None turns off database key generation. Every new Floor must
        /// therefore be given its Id before it is saved, and two inserts with the same Id conflict.
        /// </summary>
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

        #region Navigations
        /// <summary>
        /// This class's constructor does not create the collections, so they are null until loaded
        /// or assigned. Code adding to Users or VElsUser on a new Floor must create the collection
        /// first.
        /// </summary>
        [DataMember]
        public ICollection<User> Users { get; set; }
        [DataMember(IsRequired = false)]
        public ICollection<VElsUser> VElsUser { get; set; }
        #endregion Navigations

    }
}
