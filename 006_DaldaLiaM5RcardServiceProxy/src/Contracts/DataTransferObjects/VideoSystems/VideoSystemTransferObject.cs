/*
 * Carries one video system as a WCF data contract: its name, type code, IP address and port
 * number. ConfigurationOptions is a plain string, and this class does not check its format.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems
{
    /// <summary>
    /// Video system and how to reach it.
    /// </summary>
    [DataContract]
    public class VideoSystemTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string IpAddress { get; set; }

        [DataMember]
        public int PortNumber { get; set; }

        [DataMember]
        public string ConfigurationOptions { get; set; }
    }
}
