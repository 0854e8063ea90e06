/*
 * Serializable form of an asynchronous server event, with the same five values as
 * AsyncServerEventArgs. Here every setter is public and ReceivedDateTime is not stamped
 * automatically, so whoever fills it must set it.
 */
using System;
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.DataObjects {

    [DataContract]
    public class AsyncServerEvent {

        public AsyncServerEvent() {
            
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int Param { get; set; }

        [DataMember]
        public int Error { get; set; }

        [DataMember]
        public string TextInfo { get; set; }

        [DataMember]
        public DateTime ReceivedDateTime { get; set; }
    }
}
