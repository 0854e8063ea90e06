using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Icon size of a drawing item, in percent.
    /// </summary>
    [DataContract]
    public class DrawingItemIconSizePropertyTransferObject : TransferObject
    {
        [DataMember]
        public int IconSizeInPercent { get; set; }
    }
}
