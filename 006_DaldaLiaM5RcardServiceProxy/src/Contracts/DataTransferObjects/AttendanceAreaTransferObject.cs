/*
 * Attendance area as sent over the service, with the same fields as the AttendanceArea business
 * object, all of them data members.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// Attendance area; ParentAttendanceAreaId links nested areas.
    /// </summary>
    [DataContract]
    public class AttendanceAreaTransferObject : TransferObject
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Name2 { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public int CentralUnitConnectionId { get; set; }

        /// <summary>
        /// A plain int, so a missing parent arrives as whatever the sender set, 0 if unset.
        /// </summary>
        [DataMember]
        public int ParentAttendanceAreaId { get; set; }
    }
}
