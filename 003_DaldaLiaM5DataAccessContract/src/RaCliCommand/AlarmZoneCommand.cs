/*
 * Alarm-zone command that takes the command number directly as an int and stores the id as the
 * base Id.
 */
using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand {
    
    [DataContract]
    public class AlarmZoneCommand : AbstractRaCliCommand {

        public AlarmZoneCommand(int id, int command) : base(command)
        {
            Id = id;
        }
    }
}
