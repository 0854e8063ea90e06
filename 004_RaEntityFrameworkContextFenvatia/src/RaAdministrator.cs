/*
 * Maps the RaAdministrators table, keyed by its Number column, to an administrator entity with a
 * password, option text, a binary file, counters and text validity dates, and passes
 * RaTable.RaAdministrator to the base.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("RaAdministrators")]
    public class RaAdministrator : DbBase 
    {
        public RaAdministrator() : base(RaTable.RaAdministrator) { }

        [DataMember]
        [Key]
        [Column("Number")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(30)]
        public string Name { get; set; }

        [DataMember]
        [StringLength(1200)]
        public string SecurityGroups { get; set; }

        [DataMember]
        [StringLength(100)]
        public string Password { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string PersonalOptions { get; set; }

        [DataMember]
        [Column(TypeName = "image")]
        public byte[] ABFile { get; set; }

        /// <summary>
        /// Held as free ntext rather than as a foreign key, so nothing here checks that the listed
        /// access groups exist.
        /// </summary>
        [DataMember]
        [Column(TypeName = "ntext")]
        public string FkAccessGroups { get; set; }

        /// <summary>
        /// Non-nullable ints such as this one, State and Blocked are required columns under EF
        /// conventions and are 0 on a new instance.
        /// </summary>
        [DataMember]
        public int ErrCounter { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        [StringLength(30)]
        public string ResetEndTime { get; set; }

        [DataMember]
        [Column(TypeName = "ntext")]
        public string Options { get; set; }

        [DataMember]
        public int Blocked { get; set; }

        [DataMember]
        public DateTime? PasswordDate { get; set; }

        [DataMember]
        [StringLength(15)]
        public string StartDate { get; set; }

        [DataMember]
        [StringLength(15)]
        public string EndDate { get; set; }

        /// <summary>
        /// NotMapped, so the overridden security group bytes are never read from or written to this
        /// table; the SecurityGroups string above is a separate, mapped column.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public ICollection<EventWindowAdminRef> EventWindowAdminRefs { get; set; }
    }
}
