/*
 * Entity Framework entity for Folders, holding a name of up to 30 characters, stamp and
 * security-groups columns and a nullable FkFolder value. It has collection navigations to User and
 * VElsUser rows but, unlike Floor, no RaSecurityField.
 */
using RaEntityFrameworkContext.Fenvatia.Models.Els;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("Folders")]
    public class Folder: DbBase
    {
        public Folder() : base(RaTable.Folders)
        {
        }
        [Key]
        [DataMember]
        [Column("PkFolder")]
        public override int Id { get; set; }

        [StringLength(30)]
        [DataMember]
        public string FolderName { get; set; }

        [StringLength(100)]
        [DataMember]
        public string RaStamp { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// FkFolder is stored as a plain nullable integer, and the class declares no ForeignKey or
        /// navigation for it.
        /// </summary>
        [DataMember]
        public int? FkFolder { get; set; }

        #region Navigations

        /// <summary>
        /// As with Floor, these collections stay null unless loaded or assigned, since the
        /// constructor does not create them.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<User> Users { get; set; }
        [DataMember(IsRequired = false)]
        public ICollection<VElsUser> VElsUser { get; set; }


        #endregion Navigations
    }
}
