using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// On/off permission of a drawing item, with the access level that may use it.
    /// </summary>
    [DataContract]
    public class BoolPropertyTransferObject : TransferObject
    {
        [DataMember]
        public bool IsActivated { get; set; }

        [DataMember]
        public bool IsAccessLevelSecurity { get; set; }

        [DataMember]
        public int AccessLevel { get; set; }
    }
}
