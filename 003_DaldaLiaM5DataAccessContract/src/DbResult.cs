/*
 * Outcome of a database write. It has a three-way status, an affected-row count, optional extra
 * text and a list of ids created by inserts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract {

    /// <summary>
    /// Serialized as a data contract. The numeric values are fixed: 1 success, -1 failed, 0
    /// undefined.
    /// </summary>
    [DataContract]
    public enum DbResultStatus {
        [EnumMember]
        SUCCESS = 1,
        [EnumMember]
        FAILED = -1,
        [EnumMember]
        UNDEFINED = 0
    }

    [DataContract]
    public class DbResult {

        /// <summary>
        /// Leaves CurrentDbResultStatus at UNDEFINED (0) and RowsAffected at 0, because both have
        /// private setters and only the other constructor sets them.
        /// </summary>
        public DbResult() {

            InsertedObjectInfoList = new List<InsertedObjectInfo>();
        }

        public DbResult(int rowsAffected, DbResultStatus dbResultStatus) {

            RowsAffected = rowsAffected;
            CurrentDbResultStatus = dbResultStatus;

            // Both constructors create an empty list, so it is never null after construction
            // unless reassigned.
            InsertedObjectInfoList = new List<InsertedObjectInfo>();
        }

        [DataMember]
        public DbResultStatus CurrentDbResultStatus { get; private set;}

        [DataMember]
        public string ExtraInfo { get; set; }

        [DataMember]
        public int RowsAffected { get; private set; }

        [DataMember]
        public List<InsertedObjectInfo> InsertedObjectInfoList { get; set; }
    }
}
