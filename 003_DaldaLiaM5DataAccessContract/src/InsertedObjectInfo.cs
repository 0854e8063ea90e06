/*
 * Serializable record of one inserted row: the new id and a string naming the object type.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract {

    [DataContract]
    public class InsertedObjectInfo {

        /// <summary>
        /// Parameterless form leaves InsertedId 0 and ObjectType null. The private setters mean
        /// only the second constructor or deserialization can fill them.
        /// </summary>
        public InsertedObjectInfo() {
        }

        public InsertedObjectInfo(int insertedId, string objectType) {

            InsertedId = insertedId;
            ObjectType = objectType;
        }

        [DataMember]
        public int InsertedId { get; private set;}

        [DataMember]
        public string ObjectType { get; private set;}
    }
}
