/*
 * Drawing as sent over the service: header data, the background image as bytes, and the items
 * placed on it. Items is typed as the abstract item base, and the known types declared on that
 * base let each entry be serialized as its own item type.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Drawing with its background image bytes and its items.
    /// </summary>
    [DataContract]
    public class DrawingTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool ShowInRcontrol { get; set; }

        [DataMember]
        public bool OperationalModeRequiresPassword { get; set; }

        /// <summary>
        /// The whole image travels inside the drawing; the array is null when the sender does not
        /// fill it.
        /// </summary>
        [DataMember]
        public byte[] BackgroundImage { get; set; }

        [DataMember]
        public DrawingItemTransferObject[] Items { get; set; }

        [DataMember]
        public int ZoomLevel { get; set; }

        /// <summary>
        /// A plain int, so an unset parent arrives as 0.
        /// </summary>
        [DataMember]
        public int ParentModelId { get; set; }
    }
}
