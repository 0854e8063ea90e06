/*
 * Alarm-section command. The control enum value becomes the base command number, and unit and io
 * ids name the target.
 */
using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    [DataContract]
    public class AlarmSectionCommand : AbstractRaCliCommand {

        /// <summary>
        /// The enum is cast to int. Changing the numeric values of Types.AlarmSectionControl
        /// changes what is serialized.
        /// </summary>
        public AlarmSectionCommand(int unitId, int ioId, Types.AlarmSectionControl command) : base((int)command)
        {
            UnitId = unitId;
            IoId = ioId;
            // Auto and ExtraParam default to 0, and both strings default to empty rather than
            // null.
            Auto = ExtraParam = 0;
            SignText = "";
            Password = "";
        }

        [DataMember]
        public int Auto { get; set; }

        [DataMember]
        public int ExtraParam { get; set; }

        [DataMember]
        public int UnitId { get; set; }

        [DataMember]
        public int IoId { get; set; }

        [DataMember]
        public string SignText { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
