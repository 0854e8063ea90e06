/*
 * Describes an information message and the views that go with it. WInfoMessage holds titles,
 * publish and creation times as strings, option and type codes, a body Document and a
 * HeaderDocument, and collections of the units and users the message is aimed at. WVMessageInfo
 * adds counters and flags for the message. WVMessageUser and WVMessageUnit each describe one
 * recipient, with a FkMessage back to the message. All four types are data contracts, so nested
 * objects and collections are serialized inline with the message.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebAppELS.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class WInfoMessage: IWInfoMessage
    {
        [DataMember]
        public WDocument Document { get; set; }
        [DataMember]
        public WDocument HeaderDocument { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string MessageOptions { get; set; }
        /// <summary>
        /// StringLength(50) limits both titles only where data-annotation validation runs;
        /// serialization itself ignores the attribute.
        /// </summary>
        [DataMember]
        [StringLength(50)]
        public string MessageTitel { get; set; }
        [DataMember]
        [StringLength(50)]
        public string MessageTitelLocal { get; set; }
        [DataMember]
        public int? MessageType { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
        [DataMember]
        public int? ShowIndex { get; set; }
        /// <summary>
        /// ShowWeb is a plain int, unlike the nullable ShowIndex, so an unset value is 0, never
        /// null.
        /// </summary>
        [DataMember]
        public int ShowWeb { get; set; }
        [DataMember]
        public string TimeCreated { get; set; }
        [DataMember]
        public string TimePublishEnd { get; set; }
        [DataMember]
        public string TimePublishStart { get; set; }
        /// <summary>
        /// Neither recipient collection is created here, so both stay null until assigned.
        /// </summary>
        [DataMember]
        public ICollection<WVMessageUnit> VMessageUnits { get; set; }
        [DataMember]
        public ICollection<WVMessageUser> VMessageUsers { get; set; }
        [DataMember]
        public WVMessageInfo VMessageInfo { get; set; }
        [DataMember]
        public string LastDateSigned { get; set; }
        /// <summary>
        /// RemoveAfter is a plain int, so it reads 0 when unset.
        /// </summary>
        [DataMember]
        public int RemoveAfter { get; set; }
        [DataMember]
        public bool Alternate { get; set; }
    }

    /// <summary>
    /// Summary numbers and flags for a message. All counters are non-nullable ints, so any count
    /// that is not set reads 0.
    /// </summary>
    [DataContract]
    public class WVMessageInfo : IWVMessageInfo
    {
        [DataMember]
        public int DataSize { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int UserTotal { get; set; }
        [DataMember]
        public int UserRead { get; set; }
        [DataMember]
        public int UserSigned { get; set; }
        [DataMember]
        public int PanelTotal { get; set; }
        [DataMember]
        public bool Active { get; set; }
        [DataMember]        
        public bool HasImage { get; set; }
        [DataMember]
        public bool HasPdf { get; set; }
    }

    /// <summary>
    /// One user attached to a message, with read and signed flags. Under annotation validation,
    /// FirstName is capped at 40 characters and LastName at 30.
    /// </summary>
    [DataContract]
    public class WVMessageUser: IWVMessageUser
    {
        [DataMember]
        [StringLength(40)]
        public string FirstName { get; set; }
        [DataMember]
        public int? FkMessage { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public bool IsRead { get; set; }
        [DataMember]
        public bool IsSigned { get; set; }
        [DataMember]
        [StringLength(30)]
        public string LastName { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public int Type { get; set; }
    }

    /// <summary>
    /// One unit attached to a message, with an IsPanel flag per entry. Under annotation validation,
    /// Name is capped at 50 characters.
    /// </summary>
    [DataContract]
    public class WVMessageUnit: IWVMessageUnit
    {
        [DataMember]
        public int? FkMessage { get; set; }        
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        [StringLength(50)]
        public string Name { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public bool IsPanel { get; set; }
    }
}
