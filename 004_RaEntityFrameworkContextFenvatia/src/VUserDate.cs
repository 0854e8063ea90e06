/*
 * Maps rows of VUserDates, keyed by a single int CompositeId column, to an entity whose members
 * are marked for data-contract serialization. Its constructor passes RaTable.VAdminUsers to
 * DbBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("VUserDates")]
    public class VUserDate : DbBase
    {
        public VUserDate() : base(RaTable.VAdminUsers) { }

        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        /// <summary>
        /// CalendarDate is kept as a string with no length limit, so queries compare it as text,
        /// not as a date.
        /// </summary>
        [DataMember]
        public string CalendarDate { get; set; }

        [DataMember]
        public int DayNumber { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [DataMember]
        public string DomainName { get; set; }

        [MaxLength(32)]
        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        public int Generic { get; set; }
    }
}
