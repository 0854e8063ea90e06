/*
 * Attendance command. The command type becomes the base command number and the id becomes the base
 * Id, while three optional values start at -1.
 */
using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand 
{
    [DataContract]
    public class AttendanceCommand : AbstractRaCliCommand 
    {
        public AttendanceCommand(int id, CommandType command) : base((int)command) 
        {
            Id = id;
            // -1 marks each optional value as not supplied.
            PkCard = LCount = DwTime = -1;
        }

        [DataMember]
        public int PkCard { get; set; }

        [DataMember]
        public int LCount { get; set; }

        [DataMember]
        public int DwTime { get; set; }

        // these values are fixed by RaControlCli

        public enum CommandType {
            /// <summary>
            /// Numbered 0 to 4 in declaration order. The comment above states these values are
            /// fixed, so the order must not change.
            /// </summary>
            AdjustCounter = 0,
            StopCounter,
            StopAntiPassback,
            ResetArea,
            ResetCard
        }
    }
}
