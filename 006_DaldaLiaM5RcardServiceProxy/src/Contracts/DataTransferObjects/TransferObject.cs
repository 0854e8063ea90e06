using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Base of every object sent to or from the service. ChangedTimeStamp is the server's change
    /// stamp of the row, sent back unchanged so the server can detect concurrent edits. All
    /// concrete transfer objects are known types, so any of them travels where a TransferObject is
    /// expected (children, referencing objects, relation queries).
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public abstract class TransferObject
    {
        [DataMember]
        public string ChangedTimeStamp { get; set; }

        private static IEnumerable<Type> GetKnownTypes()
        {
            return typeof(TransferObject).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(TransferObject).IsAssignableFrom(t));
        }
    }
}
