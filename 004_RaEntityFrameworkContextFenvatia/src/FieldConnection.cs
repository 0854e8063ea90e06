/*
 * Entity Framework entity for FieldConnections. Each row is named and holds ten numbered nullable
 * integer slots, a names string of up to 200 characters, and the shared stamp and security
 * columns. No navigation properties are declared, so nothing here loads what the slot values refer
 * to, and callers read them as raw integers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    [Table("FieldConnections")]
    public class FieldConnection : DbBase
    {
        public FieldConnection() : base(RaTable.FieldConnection)
        {
        }
        [DataMember]
        [Key]
        [Column("PkFieldConnection")]
        public override int Id { get; set; }
        [DataMember]
        [StringLength(50)]
        public string FieldConnectionName { get; set; }
        /// <summary>
        /// The ten slots are independent nullable columns, not an array, so code that walks them
        /// must name each property. Adding an eleventh slot needs a new property and column.
        /// </summary>
        [DataMember]
        public int? FieldConnectionField1 { get; set; }
        [DataMember]
        public int? FieldConnectionField2 { get; set; }
        [DataMember]
        public int? FieldConnectionField3 { get; set; }
        [DataMember]
        public int? FieldConnectionField4 { get; set; }
        [DataMember]
        public int? FieldConnectionField5 { get; set; }
        [DataMember]
        public int? FieldConnectionField6 { get; set; }
        [DataMember]
        public int? FieldConnectionField7 { get; set; }
        [DataMember]
        public int? FieldConnectionField8 { get; set; }
        [DataMember]
        public int? FieldConnectionField9 { get; set; }
        [DataMember]
        public int? FieldConnectionField10 { get; set; }
        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Persisted as a binary column of at most 32 bytes.
        /// </summary>
        [DataMember]
        [MaxLength(32)]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaSecurityField { get; set; }

        /// <summary>
        /// FieldConnectionFieldNames is one string capped at 200 characters and is separate from
        /// the ten integer slots. Nothing in this class keeps the two in step.
        /// </summary>
        [DataMember]
        [StringLength(200)]
        public string FieldConnectionFieldNames { get; set; }
    }
}
