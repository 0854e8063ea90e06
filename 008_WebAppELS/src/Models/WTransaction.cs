/*
 * Defines two transaction contracts. WTransaction is a minimal entry with a double Amount and Text
 * and Time strings. WDebTransaction is a fuller record: its amounts and prices are nullable
 * doubles, its times and slot bounds are strings, and it links to a unit and a user by nullable
 * ids.
 */
using System;
using System.Web;

namespace WebAppELS.Models
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WTransaction
    {
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public string Time { get; set; }
    }

    [DataContract]
    public class WDebTransaction
    {
        /// <summary>
        /// Amount, APrice and Price are nullable, so a missing value serializes as null rather than
        /// 0.0. As binary doubles, they hold values such as 0.1 only approximately.
        /// </summary>
        [DataMember]
        public Double? Amount { get; set; }
        [DataMember]
        public Double? APrice { get; set; }
        [DataMember]
        public Double? Price { get; set; }
        [DataMember]
        public string EndTime { get; set; }
        [DataMember]
        public int? FkELSUnit { get; set; }
        [DataMember]
        public int? FkUser { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
        [DataMember]
        public string StartTime { get; set; }
        [DataMember]
        public int? TransactionState { get; set; }
        [DataMember]
        public string TransactionTime { get; set; }
        [DataMember]
        public int? Type { get; set; }
        /// <summary>
        /// StringLength(50) applies only under data-annotation validation, not when the record is
        /// serialized.
        /// </summary>
        [DataMember]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string TypeText { get; set; }
        [DataMember]
        public string ExtraText { get; set; }
        [DataMember]
        public int? DayNumber { get; set; }
        [DataMember]
        public string SlotStart { get; set; }
        [DataMember]
        public string SlotEnd { get; set; }
        [DataMember]
        public string Operator { get; set; }
    }
}
