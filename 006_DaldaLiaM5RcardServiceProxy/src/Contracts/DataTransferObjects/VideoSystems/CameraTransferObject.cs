/*
 * Carries one camera of a video system as a WCF data contract. CameraId is a string kept apart
 * from the integer Id. IsEnabled is false unless the sender sets it.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems
{
    /// <summary>
    /// Camera of a video system.
    /// </summary>
    [DataContract]
    public class CameraTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CameraId { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public int VideoSystemId { get; set; }

        [DataMember]
        public string Options { get; set; }

        [DataMember]
        public string URL { get; set; }
    }
}
