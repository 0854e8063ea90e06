using System.IO;
using System.Runtime.Serialization;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using M5ServerTypes.Types;
using Xunit;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace Foundation.Tests
{
    public class DataAccessContractTests
    {
        [Theory]
        [InlineData(M5Application.ELS, true)]
        [InlineData(M5Application.DefaultWebApp, true)]
        [InlineData(M5Application.RControl, false)]
        [InlineData(M5Application.Rclient2000, false)]
        public void IsWebAppKnowsTheWebApplications(M5Application id, bool expected)
        {
            Assert.Equal(expected, IsWebApp(id));
        }

        [Fact]
        public void CommandsCarryTheirCommandNumberAndDefaults()
        {
            var door = new DoorCommand(7, DoorControl.Lock);
            Assert.Equal(new object[] { -1, (int)DoorControl.Lock, 7, 0, "" },
                new object[] { door.Id, door.CommandNumber, door.UnitId, door.Time, door.Message });

            var user = new DoorCommandUser(8, DoorControl.Unlock);
            Assert.Equal(new object[] { (int)DoorControl.Unlock, 8, 0, 0, "" },
                new object[] { user.CommandNumber, user.UnitId, user.Time, user.PkUser, user.ClientInfo });

            var section = new AlarmSectionCommand(3, 4, AlarmSectionControl.Reset);
            Assert.Equal(new object[] { (int)AlarmSectionControl.Reset, 3, 4, 0, 0, "", "" },
                new object[] { section.CommandNumber, section.UnitId, section.IoId, section.Auto, section.ExtraParam, section.SignText, section.Password });

            var attendance = new AttendanceCommand(5, AttendanceCommand.CommandType.ResetCard);
            Assert.Equal(new object[] { 5, 4, -1, -1, -1 },
                new object[] { attendance.Id, attendance.CommandNumber, attendance.PkCard, attendance.LCount, attendance.DwTime });

            var camera = new CameraCommand(2, 9, CameraCommand.CommandType.ShowImage);
            Assert.Equal(new object[] { -1, 2, 2, 9 }, new object[] { camera.Id, camera.CommandNumber, camera.CameraId, camera.VideoSystemId });

            var zone = new AlarmZoneCommand(11, 42);
            Assert.Equal(new object[] { 11, 42 }, new object[] { zone.Id, zone.CommandNumber });
        }

        [Fact]
        public void ACommandTravelsAsItsBaseType()
        {
            var serializer = new DataContractSerializer(typeof(AbstractRaCliCommand));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new DoorCommand(7, DoorControl.Unlock) { Message = "hi" });
            stream.Position = 0;

            var back = Assert.IsType<DoorCommand>(serializer.ReadObject(stream));
            Assert.Equal(new object[] { (int)DoorControl.Unlock, 7, "hi" }, new object[] { back.CommandNumber, back.UnitId, back.Message });
        }
    }
}
