/*
 * Serializable base for client commands. It carries an integer command number and an Id, with
 * subclasses adding the fields each command needs.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// The KnownType list lets DataContractSerializer send these subclasses through a base-typed
    /// member. A new subclass must be added here to serialize that way.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AlarmSectionCommand))]
    [KnownType(typeof(AlarmZoneCommand))]
    [KnownType(typeof(AttendanceCommand))]
    [KnownType(typeof(CameraCommand))]
    [KnownType(typeof(DoorCommand))]
    [KnownType(typeof(DoorCommandUser))]

    public abstract class AbstractRaCliCommand 
    {
        protected AbstractRaCliCommand(int commandNumber) {

            // -1 stands for no target id. Subclasses that take an id overwrite it after this
            // constructor runs.
            Id = -1;
            CommandNumber = commandNumber;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int CommandNumber { get; private set; }
    }
}
