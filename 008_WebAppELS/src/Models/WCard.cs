/*
 * Describes one card record as a data contract. Every property carries [DataMember], so a
 * DataContract-aware serializer writes and reads all of them by member name. StartDate, EndDate
 * and DatePeriods travel as plain strings, so this type does no date parsing or checking.
 * WCardRoot wraps a collection of these cards, and WUser and WMoveRoot embed them.
 */
using System;
using System.Web;

namespace WebAppELS.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WCard: IWCard
    {
        [DataMember]
        public string CardIdentity { get; set; }
        [DataMember]
        public string DatePeriods { get; set; }
        [DataMember]
        public string EndDate { get; set; }
        [DataMember]
        public string FieldEx1 { get; set; }
        [DataMember]
        public string FieldEx2 { get; set; }
        [DataMember]
        public int FkBookCardGroup { get; set; }
        [DataMember]
        public int Id { get; set; }
        /// <summary>
        /// Nullable, unlike Id and FkBookCardGroup, so a card with no user link is sent as null
        /// instead of 0.
        /// </summary>
        [DataMember]
        public int? FkUserNumber { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string PhoneShort { get; set; }
        [DataMember]
        public string PhoneTele { get; set; }
        [DataMember]
        public string PinCode { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
        [DataMember]
        public string StartDate { get; set; }
        [DataMember]
        public int? Type { get; set; }
        [DataMember]
        public bool IsBlocked { get; set; }
        [DataMember]
        public bool HasBooking { get; set; }
        [DataMember]
        public bool HasPanel { get; set; }
        [DataMember]
        public bool ShowRegister { get; set; }
        [DataMember]
        public bool Expired { get; set; }
        [DataMember]
        public string Color { get; set; }
        [DataMember]
        public int CardNumber { get; set; }
        /// <summary>
        /// RefId is nullable too, while CardNumber is a plain int that reads 0 when unset.
        /// </summary>
        [DataMember]
        public int? RefId { get; set; }
        [DataMember]
        public bool AsciiCard { get; set; }
    }
}
