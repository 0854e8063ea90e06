/*
 * Maps each row of the VElsDates table to an entity holding a calendar date as a string, a day
 * number, a system number and a domain name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models.Els
{
    [Table("VElsDates")]
    public class VElsDate : DbBase
    {
        public VElsDate() : base(RaTable.VElsDates)
        {

        }

        /// <summary>
        /// The inherited Id key is bound to the CompositeId column.
        /// </summary>
        [Key]
        [DataMember]
        [Column("CompositeId")]
        public override int Id { get; set; }

        [DataMember]
        public string CalendarDate { get; set; }

        [DataMember]
        public int DayNumber { get; set; }

        [DataMember]
        public int RaSystem { get; set; }

        [DataMember]
        public string DomainName { get; set; }
    }
}
