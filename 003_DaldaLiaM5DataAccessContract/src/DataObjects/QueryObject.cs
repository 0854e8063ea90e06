/*
 * Serializable page of untyped rows. TotalCount is set independently of Data.Length, so it can
 * differ from the number of rows carried.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class QueryObject {

        public QueryObject() {
        }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public object[] Data { get; set; }
    }
}
