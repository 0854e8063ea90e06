using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Tells whether an object in the system tree has children.
    /// </summary>
    [DataContract]
    public class ChildRelationTransferObject : TransferObject
    {
        [DataMember]
        public bool HasChildren { get; set; }
    }
}
