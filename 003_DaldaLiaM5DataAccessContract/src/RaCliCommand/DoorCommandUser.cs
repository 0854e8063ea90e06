/*
 * Door command for one unit that also carries a user key and client text. The door-control enum is
 * cast to the base command number.
 */
using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    [DataContract]
    public class DoorCommandUser : AbstractRaCliCommand {

        public DoorCommandUser(int unitId, Types.DoorControl command) : base((int)command)
        {
            UnitId = unitId;
            Time = 0;
            // PkUser starts at 0 and ClientInfo at empty until the caller sets them.
            PkUser = 0;
            ClientInfo = "";
        }

        [DataMember]
        public int UnitId { get; private set; }

        [DataMember]
        public int Time { get; set; }

        [DataMember]
        public int PkUser { get; set; }

        [DataMember]
        public string ClientInfo { get; set; }
    }
}
