namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using System.Runtime.Serialization;

    /// <summary>
    /// User Groups can be used to group users with similar properties, for example, control rights. 
    /// They can be used to define control rights that affect the user, for instance, which table entries the user may browse and edit by setting the level of control. 
    /// If access control is set to On in a User Group, access is not granted to users with a higher level of control.
    /// </summary>
    [Table("UserGroups")]
    public class UserGroup : DbBase
    {
        /// <summary>
        /// Every instance is tagged with RaTable.UserGroup for behaviour in the base class.
        /// </summary>
        public UserGroup() : base(RaTable.UserGroup) { }

        /// <summary>
        /// This field holds a number that is unique for each user group. 
        /// Field contents are automatically inserted, if you install the program to start with 10000
        /// </summary>
        [Key]
        [DataMember]
        [Column("PkGroupNumber")]
        public override int Id { get; set; }

        /// <summary>
        /// This field holds the user group name. 
        /// For the program to be able to distinguish different user groups the name inserted in this 
        /// field must be unique. If you do not assign a name to the user group, it will have the 
        /// same name as the number.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string GroupName { get; set; }

        /// <summary>
        /// RaStamp and RaSecurityField are capped at 100 characters, the same as on the other
        /// entities.
        /// </summary>
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// Overrides the base security-group bytes and caps them at 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// v1.2.5
        /// holds custom data, used by entry/guard visitor details edit user group - table DivaisonTypeDef
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string GroupData { get; set; }

        #region Collections and links to other data
        // DataMember.IsRequired = false to prevent that collections in query remove entries without references
        
        [DataMember]
        public ICollection<User> Users { get; set; }

        /// <summary>
        /// Optional in serialization, so a payload without this collection still deserializes.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<Els.VElsUser> VElsUser { get; set; }

        #endregion
    }
}
