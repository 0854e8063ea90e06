/*
 * Defines two document contracts. WDocumentRef carries only a reference string, while WDocument
 * adds DocumentText and DocumentImage strings along with nullable DocumentFormat and DocumentType
 * codes. WInfoMessage embeds WDocument twice, once as its body and once as its header.
 */
using System.Web;

namespace WebAppELS.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WDocumentRef: IWDocumentRef
    {
        [DataMember]
        public string DocumentRef { get; set; }
    }

    [DataContract]
    public class WDocument: IWDocument
    {
        [DataMember]
        public int? DocumentFormat { get; set; }
        [DataMember]
        public string DocumentImage { get; set; }
        [DataMember]
        public string DocumentRef { get; set; }
        [DataMember]
        public string DocumentText { get; set; }
        [DataMember]
        public int? DocumentType { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string RaStamp { get; set; }
    }
}
