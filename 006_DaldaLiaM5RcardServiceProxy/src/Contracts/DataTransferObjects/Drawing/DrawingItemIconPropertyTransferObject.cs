/*
 * Serializable icon setting of a drawing item; as a concrete TransferObject subclass it is picked
 * up by both known-type scans.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Icon chosen for a drawing item.
    /// </summary>
    [DataContract]
    public class DrawingItemIconPropertyTransferObject : TransferObject
    {
        [DataMember]
        public bool IsUserAllowedToChangeIcon { get; set; }

        [DataMember]
        public DrawingItemIconTransferObject Icon { get; set; }
    }
}
