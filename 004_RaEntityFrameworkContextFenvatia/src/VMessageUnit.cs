/*
 * Maps VMessageUnits rows to a unit's id, name and type for the message given by FkMessage, with
 * an optional InfoMessage.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("VMessageUnits")]
    public class VMessageUnit : DbBase
    {
        public VMessageUnit() : base(RaTable.None) { }

        [DataMember]
        public int? FkMessage { get; set; }

        /// <summary>
        /// With no Key attribute, EF takes this property as the key by its Id naming convention and
        /// maps it to a column named Id.
        /// </summary>
        [DataMember]
        public override int Id { get; set; }

        [StringLength(50)]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember(IsRequired = false)]
        public InfoMessage InfoMessage { get; set; }
    }
}
