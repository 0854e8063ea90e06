/*
 * Door command for one unit. The door-control enum becomes the base command number, and the time
 * and message are optional extras.
 */
using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    [DataContract]
    public class DoorCommand : AbstractRaCliCommand 
    {
        public DoorCommand(int unitId, Types.DoorControl command) : base((int)command)
        {
            // Time defaults to 0 and Message to empty, so neither is null.
            Time = 0;
            Message = "";
            UnitId = unitId;
        }

        [DataMember]
        public int UnitId { get; private set; }

        [DataMember]
        public int Time { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
