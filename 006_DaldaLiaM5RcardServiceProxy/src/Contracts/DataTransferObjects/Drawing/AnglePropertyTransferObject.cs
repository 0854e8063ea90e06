using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Direction of a drawing item icon.
    /// </summary>
    [DataContract]
    public class AnglePropertyTransferObject : TransferObject
    {
        [DataMember]
        public int Angle { get; set; }
    }
}
