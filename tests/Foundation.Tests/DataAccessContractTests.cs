/*
 * Checks two parts of the data access contract. IsWebApp tells the web application ids from the
 * other ids tested, and a DoorCommand sent through a DataContractSerializer built for
 * AbstractRaCliCommand comes back as a DoorCommand.
 */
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
        public void ACommandTravelsAsItsBaseType()
        {
            var serializer = new DataContractSerializer(typeof(AbstractRaCliCommand));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new DoorCommand(7, DoorControl.Unlock) { Message = "hi" });
            stream.Position = 0;

            var back = Assert.IsType<DoorCommand>(serializer.ReadObject(stream));
            // The DoorControl value becomes the command number and 7 becomes the unit id; all
            // three fields must survive the base-type round trip.
            Assert.Equal(new object[] { (int)DoorControl.Unlock, 7, "hi" }, new object[] { back.CommandNumber, back.UnitId, back.Message });
        }
    }
}
