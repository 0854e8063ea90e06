/*
 * Entity Framework entity for the VisitorCategories table, holding a key, a category name and the
 * shared stamp and security columns, each marked as a DataMember for serialization.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using SystemResources;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    /// <summary>
    /// Table for visitor categories.
    /// Previously these types were identical with card types fixed in list type 62 and 371. 
    /// </summary>
    [Table("VisitorCategories")]
    public class VisitorCategory : DbBase
    {
        /// <summary>
        /// Hands RaTable.VisitorCategory to the DbBase constructor as this entity's table
        /// identifier.
        /// </summary>
        public VisitorCategory() : base(RaTable.VisitorCategory)
        {
        }

        /// <summary>
        /// Overrides the base Id and maps it to the PkVisitorCategory column as the primary key.
        /// </summary>
        [DataMember]
        [Key]
        [Column("PkVisitorCategory")]
        public override int Id { get; set; }

        [DataMember]
        [StringLength(50)]
        public string VisitorCategoryName { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        [DataMember]
        [MaxLength(32)] // @sysTypes.len
        public override byte[] RaSecurityGroups { get; set; }
    }
}
