/*
 * Carries one operator permission as a WCF data contract: an ApplicationFeature plus four flags
 * for read, write, add and delete, each of which is false unless the sender sets it.
 */
using System.Runtime.Serialization;
using SystemResources;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Operator permission on one application feature.
    /// </summary>
    [DataContract]
    public class SecurityPermissionTransferObject : TransferObject
    {
        [DataMember]
        public ApplicationFeature Feature { get; set; }

        [DataMember]
        public bool Read { get; set; }

        [DataMember]
        public bool Write { get; set; }

        [DataMember]
        public bool Add { get; set; }

        [DataMember]
        public bool Delete { get; set; }
    }
}
