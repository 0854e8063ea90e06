/*
 * Maps VMessageUsers rows to a user's names, status and type, together with read and signed
 * markers for the message given by FkMessage.
 */
namespace RaEntityFrameworkContext.Fenvatia.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using SystemResources;

    [Table("VMessageUsers")]
    public class VMessageUser : DbBase
    {
        public VMessageUser() : base(RaTable.None) { }

        [DataMember]
        public int? FkMessage { get; set; }

        [DataMember]
        public int IsRead { get; set; }

        [DataMember]
        public int IsSigned { get; set; }

        /// <summary>
        /// No Key attribute is present, so EF takes this Id property as the key by convention;
        /// FkMessage is not part of that key.
        /// </summary>
        [DataMember]
        public override int Id { get; set; }

        [StringLength(40)]
        [DataMember]
        public string FirstName { get; set; }

        [StringLength(30)]
        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember(IsRequired = false)]
        public InfoMessage InfoMessage { get; set; }
    }
}
