/*
 * Camera command naming a camera and its video system. The command type is cast to the base
 * command number.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    [DataContract]
    public class CameraCommand : AbstractRaCliCommand {

        [DataMember]
        public int CameraId { get; private set; }
        [DataMember]
        public int VideoSystemId { get; private set; }

        public CameraCommand(int cameraId, int videoSystemId, CommandType command) : base((int)command){

            CameraId = cameraId;
            VideoSystemId = videoSystemId;
        }

        // these values are fixed by RaControlCli

        public enum CommandType {
            /// <summary>
            /// Numbered 0 to 3 in declaration order. The cast in the constructor sends these exact
            /// integers.
            /// </summary>
            Activate = 0,
            InActivate,
            ShowImage,
            HideImage
        }
    }
}
