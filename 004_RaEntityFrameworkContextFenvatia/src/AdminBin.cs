/*
 * Maps rows of the AdminBin table. Its lowercase properties match their column names, and the
 * primary key is stored in column id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Runtime.Serialization;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("AdminBin")]
    public class AdminBin : DbBase
    {
        public AdminBin()
        : base(SystemResources.RaTable.AdminBin)
        {
        }

        #region Primitive properties

        [Key]
        [Column("id")]
        [DataMember]
        public override int Id
        {
            get;
            set;
        }

        [DataMember]
        public int ref_id
        {
            get;
            set;
        }

        [DataMember]
        public byte code
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than NULL.
        /// </summary>
        [DataMember]
        public DateTime updated
        {
            get;
            set;
        }

        [DataMember]
        [StringLength(100)]
        public string RaStamp
        {
            get;
            set;
        }

        /// <summary>
        /// Overrides the base member and is limited to 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups
        {
            get;
            set;
        }

        /// <summary>
        /// type and code are single bytes, so they only hold values from 0 to 255.
        /// </summary>
        [DataMember]
        public byte type
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable bool, false unless set.
        /// </summary>
        [DataMember]
        public bool ignore
        {
            get;
            set;
        }


        #endregion
    }
}
