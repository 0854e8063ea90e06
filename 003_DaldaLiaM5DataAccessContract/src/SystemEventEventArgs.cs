/*
 * Read-only event data for one system event. The constructor copies the values and trims the
 * message at the first ¤ marker.
 */
using DaldaLia.M5.BusinessObjects;
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class SystemEventEventArgs : EventArgs {

        /// <summary>
        /// Parameters are stored as given with no checks. The type parameter lands in EventType,
        /// and only Message is altered, after all assignments.
        /// </summary>
        public SystemEventEventArgs(int domainId, int unitId, DateTime timeStamp, string message, int id, int param1, int param2, int param3, string paramEx, string textParam, int evOptions, int lPkCameraRelation, int type) {

            DomainId = domainId;
            UnitId = unitId;
            TimeStamp = timeStamp;
            Message = message;
            Id = id;
            EvOptions = evOptions;
            EventType = type;
            LPkCameraRelation = lPkCameraRelation;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            ParamEx = paramEx;
            TextParam = textParam;
            // Cuts the message at the first ¤, so "Event¤a" becomes "Event". A message without the
            // marker is kept whole. A null message throws a NullReferenceException here, after the
            // other properties are set.
            int i = Message.IndexOf(@"¤", StringComparison.OrdinalIgnoreCase);
            if (i != -1)
                Message = Message.Substring(0, i);
        }

        public int DomainId { get; private set; }

        public int UnitId { get; private set; }

        public DateTime TimeStamp { get; private set; }

        public string Message { get; private set; }

        public int Id { get; private set; }

        public int EvOptions { get; private set; }

        public int EventType { get; private set; }

        public int LPkCameraRelation { get; private set; }

        public string UnitName { get; private set; }

        public string Position { get; private set; }

        public int Param1 { get; private set; }

        public int Param2 { get; private set; }

        public int Param3 { get; private set; }

        public string ParamEx { get; private set; }

        public string TextParam { get; private set; }
    }
}
