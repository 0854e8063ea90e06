/*
 * Entity Framework entity for the EvTypeOptions table. It holds a key read from the
 * PkEvTypeOptions column and two nullable integer columns, and it passes RaTable.EvTypeOptions to
 * the DbBase constructor.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("EvTypeOptions")]
    public class EvTypeOption : DbBase
    {
        public EvTypeOption() : base(RaTable.EvTypeOptions)
        {
        }
        [DataMember]
        [Key]
        [Column("PkEvTypeOptions")]
        public override int Id { get; set; }
        [DataMember]
        public int? EvType { get; set; }
        [DataMember]
        public int? FkUserExists { get; set; }
        /// <summary>
        /// [NotMapped] keeps the inherited security-groups array out of the table, so Entity
        /// Framework never saves or loads a value set here.
        /// </summary>
        [DataMember]
        [NotMapped]
        public override byte[] RaSecurityGroups { get; set; }
    }
}
