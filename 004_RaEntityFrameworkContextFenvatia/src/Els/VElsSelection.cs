/*
 * Maps each row of the VElsSelections table to a selection entity that joins a selection's id and
 * name with an object's key, name, unit and price-list reference.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els
{
    [Table("VElsSelections")]
    public class VElsSelection : DbBase
    {
        public VElsSelection() : base(RaTable.VElsSelections)
        {

        }

        /// <summary>
        /// The key comes from CompositeId, so SelectionId below is plain data and not the entity
        /// key.
        /// </summary>
        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        [DataMember]
        public int SelectionId { get; set; }

        [DataMember]
        public string SelectionName { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int PkObject { get; set; }

        [DataMember]
        public string ObjectName { get; set; }

        [DataMember]
        public int Unit { get; set; }

        [DataMember]
        public int FkDEBPriceList { get; set; }
       
    }
}
