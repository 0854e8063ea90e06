/*
 * Icon image that drawing items can show, sent as raw bytes in ItemIcon together with an id, name
 * and description.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Icon image (bytes) that drawing items can show.
    /// </summary>
    [DataContract]
    public class DrawingItemIconTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public byte[] ItemIcon { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ReadOnly is only a flag sent with the icon; every setter here stays public regardless of
        /// its value.
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }
    }
}
