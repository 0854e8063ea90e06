/*
 * Maps the VSABOCardsAccessGroups link table, with one row per card and access group pair. Its
 * composite key is the card counter followed by the access group number. Besides the key, a row
 * copies the group name and the reference ids of both sides, and adds its own validity dates and
 * audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Welnevia
{
    [Table("VSABOCardsAccessGroups")]
    public class VWelneviaCardsAccessGroup : DbBase
    {
        public VWelneviaCardsAccessGroup() : base(RaTable.Card)
        {
        }

        /// <summary>
        /// DatabaseGenerated None stops Entity Framework from treating the card counter as an
        /// identity value. The caller must therefore set it to an existing card's PkCardCounter
        /// before insert.
        /// </summary>
        [DataMember]
        [Key]
        [Column("FkCardCounter", Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id { get; set; }

        /// <summary>
        /// Second key column. The card and group pair must be unique, so assigning the same group
        /// to one card twice fails on save.
        /// </summary>
        [DataMember]
        [Key]
        [Column("FkAccessGroup", Order = 1)]
        public int AccessGroupId { get; set; }

        /// <summary>
        /// A copied value; nothing in this class refreshes it when the group's Name changes.
        /// </summary>
        [DataMember]
        [StringLength(64)]
        public string AccessGroupName { get; set; }

        [DataMember]
        [StringLength(100)]
        public string CardRefId { get; set; }

        [DataMember]
        public Guid? CardRefGuid { get; set; }

        [DataMember]
        public Guid? AccessGroupRefGuid { get; set; }

        [DataMember]
        [StringLength(100)]
        public string RaStamp { get; set; }

        /// <summary>
        /// Typed as DateTime here, whereas the card and group tables keep their dates as
        /// 15-character strings.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public DateTime? ChangedDate { get; set; }

        [DataMember]
        public string ChangedBy { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public override byte[] RaSecurityGroups { get; set; }

        [DataMember(IsRequired = false)]
        public VWelneviaCard Card { get; set; }

        [DataMember(IsRequired = false)]
        [ForeignKey("AccessGroupId")]
        public VWelneviaAccessGroup AccessGroup { get; set; }
    }
}
