using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// On/off permission with an access level and a time span (in the unit the server uses).
    /// </summary>
    [DataContract]
    public class BoolWithTimeSpanPropertyTransferObject : TransferObject
    {
        [DataMember]
        public bool IsActivated { get; set; }

        [DataMember]
        public int TimeSpan { get; set; }

        [DataMember]
        public bool UserCanShortenTimeSpan { get; set; }

        [DataMember]
        public bool IsAccessLevelSecurity { get; set; }

        [DataMember]
        public int AccessLevel { get; set; }
    }
}
