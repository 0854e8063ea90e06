/*
 * Checks the AutoMapper setup that converts between the client models and the data contract
 * transfer objects, and also the hand-written drawing conversion in ProxyRControlDtoMapper. Each
 * test configures the static Mapper first, then maps sample models out and back, in one case
 * through a DataContractSerializer, and compares the two sides with Flatten. Flatten turns an
 * object graph into "path=value" lines with properties sorted by name, so one lost or swapped
 * property shows up as one differing line in the assertion message. Drawing builds the richest
 * sample: one item of each drawing item type, with distinct values in most fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using AutoMapper;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources.Unit;
using Xunit;

namespace Proxy.Tests
{
    public class MapperTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so the maps are configured
        /// before every test runs.
        /// </summary>
        public MapperTests()
        {
            new ProxyDtoMapper().ConfigureAutoMapper();
        }

        [Fact]
        public void ConfigureAutoMapper_LeavesNoDestinationMemberUnmapped()
        {
            // Throws if any destination member of a configured map has neither a source nor an
            // ignore, before any value is mapped.
            Mapper.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Each row pairs a sample model with the transfer type it must map to. The drawing row
        /// covers nested items and collections, while the other rows are single flat models.
        /// </summary>
        public static IEnumerable<object[]> Models()
        {
            yield return new object[] { Drawing(), typeof(DrawingTransferObject) };
            yield return new object[] { new UnitModel { Id = 4, UnitId = 40, Name = "Door 4", Position = "P4", Type = UnitType.Ac12C, VisualStyle = DaldaLia.M5.BusinessObjects.UnitVisualStyle.Door, DomainId = 2, Address = 9, ChangedTimeStamp = "t1" }, typeof(UnitTransferObject) };
            yield return new object[] { new OfflineUnitModel { Id = 5, Name = "Lock", Address = "A5", Type = UnitType.O80, DomainId = 17, SyncStatus = 1, SyncTime = "12:00" }, typeof(OfflineUnitTransferObject) };
            yield return new object[] { new DrawingItemIconModel { Id = 6, Name = "icon", Description = "d", ItemIconByte = new byte[] { 1, 2, 3 }, ReadOnly = true }, typeof(DrawingItemIconTransferObject) };
        }

        // Model -> transfer object -> (the wire, typed as the TransferObject base) -> model gives back
        // every value: nested models, items of each drawing item type through the Include maps,
        // collections, int/double labels, int/string ids.
        [Theory]
        [MemberData(nameof(Models))]
        public void ProxyDtoMapper_RoundTripsModelThroughTransferObject(BaseModel model, Type transferType)
        {
            // MapTo is needed because the destination type is a runtime value here, not a
            // compile-time type argument.
            object transfer = MapTo(transferType, model);
            Assert.IsType(transferType, transfer);

            // The serializer is created for the TransferObject base rather than the concrete type,
            // so the round trip succeeds only if the derived type can be resolved from the base
            // contract.
            var serializer = new DataContractSerializer(typeof(TransferObject));
            var wire = new MemoryStream();
            serializer.WriteObject(wire, transfer);
            // Rewinds the stream so ReadObject starts at the first byte written rather than at the
            // end.
            wire.Position = 0;
            // Maps back to the model's own runtime type, so Flatten's root segment, which is the
            // type name, can match on both sides.
            object back = MapTo(model.GetType(), serializer.ReadObject(wire));

            // Comparing flattened strings keeps the test independent of Equals on the models, and
            // a failure prints the differing line.
            Assert.Equal(Flatten(model), Flatten(back));
        }

        [Fact]
        public void ProxyDtoMapper_MapsChildrenToTheModelOfTheirOwnType()
        {
            // Three different concrete transfer types sit behind one base-typed array.
            var children = new TransferObject[]
            {
                new DomainTransferObject { Id = 1, Name = "Domain" },
                new AttendanceAreaTransferObject { Id = 2, Name = "Area" },
                new UnitLiteTransferObject { Id = 3, Name = "Unit" }
            };

            // The destination element type is BaseModel, so the assertions below pass only if each
            // element is mapped by its runtime type.
            var models = Mapper.Map<ObservableCollection<BaseModel>>(children);

            Assert.Equal(new[] { typeof(DomainModel), typeof(AttendanceAreaModel), typeof(UnitLiteModel) }, models.Select(m => m.GetType()));
            Assert.Equal("Area", ((AttendanceAreaModel)models[1]).Name);
            // A null source collection is expected to come back as an empty collection, not as
            // null.
            Assert.Empty(Mapper.Map<ObservableCollection<BaseModel>>(null));
        }

        // The hand-written RControl conversion gives the same drawing as the AutoMapper maps.
        [Fact]
        public void ProxyRControlDtoMapper_ToBusinessBuildsEachItemType()
        {
            DrawingModel drawing = Drawing();
            // The AutoMapper output is the input here, so any divergence between the two
            // conversions shows as a Flatten difference against the original model.
            var transfer = Mapper.Map<DrawingTransferObject>(drawing);

            // ToBusiness takes a sequence of drawings, and Single asserts that exactly one comes
            // back for the one sent.
            var result = ProxyRControlDtoMapper.ToBusiness(new[] { transfer });

            Assert.Equal(Flatten(drawing), Flatten(result.Single()));
        }

        [Fact]
        public void ProxyRControlDtoMapper_ToBusinessRejectsUnknownItemType()
        {
            // This drawing holds a single item of a type that the conversion has no case for.
            var transfer = new DrawingTransferObject { Items = new DrawingItemTransferObject[] { new UnknownItem() } };

            Assert.Throws<NotImplementedException>(() => ProxyRControlDtoMapper.ToBusiness(new[] { transfer }));
        }

        /// <summary>
        /// The class is private to the test, so no map or case elsewhere can name it.
        /// </summary>
        private class UnknownItem : DrawingItemTransferObject
        {
        }

        /// <summary>
        /// Calls the generic static Mapper.Map with a type argument chosen at run time. For
        /// example, MapTo(typeof(UnitTransferObject), unitModel) calls
        /// Mapper.Map&lt;UnitTransferObject&gt;(unitModel).
        /// </summary>
        private static object MapTo(Type destination, object source)
        {
            try
            {
                return typeof(Mapper).GetMethod("Map").MakeGenericMethod(destination).Invoke(null, new[] { source });
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps any exception from Map in TargetInvocationException, so the
                // inner one is rethrown to let a failure report the real mapping error.
                throw e.InnerException;
            }
        }

        #region Test data

        /// <summary>
        /// The timestamp carries the flag, giving "bTrue" or "bFalse", so the true and false
        /// variants differ in both fields.
        /// </summary>
        private static BoolPropertyModel Bool(bool on) => new BoolPropertyModel { IsActivated = on, ChangedTimeStamp = "b" + on };

        /// <summary>
        /// Different levels per property keep two swapped access-level mappings from comparing
        /// equal.
        /// </summary>
        private static BoolWithAccessLevelPropertyModel Level(int level) => new BoolWithAccessLevelPropertyModel { IsActivated = true, IsAccessLevelSecurity = true, AccessLevel = level };

        /// <summary>
        /// The seconds end up in TimeSpan, while AccessLevel is fixed at 2.
        /// </summary>
        private static BoolWithTimeSpanPropertyModel Span(int seconds) => new BoolWithTimeSpanPropertyModel { IsActivated = true, TimeSpan = seconds, UserCanShortenTimeSpan = true, AccessLevel = 2 };

        /// <summary>
        /// Each icon gets a name and a one-byte image derived from its id. For example, Icon(3)
        /// gives the name "i3" and the bytes {3}, so a door's opened and closed icons can't be
        /// confused.
        /// </summary>
        private static DrawingItemIconPropertyModel Icon(int id) => new DrawingItemIconPropertyModel { IsUserAllowedToChangeIcon = true, Icon = new DrawingItemIconModel { Id = id, Name = "i" + id, ItemIconByte = new byte[] { (byte)id } } };

        private static DrawingItemIconSizePropertyModel Size(int percent) => new DrawingItemIconSizePropertyModel { IconSizeInPercent = percent };

        /// <summary>
        /// UnitId is the id times ten, so Unit(3) has Id 3 and UnitId 30, and the two ids stay
        /// distinguishable after mapping.
        /// </summary>
        private static UnitLiteModel Unit(int id) => new UnitLiteModel { Id = id, UnitId = id * 10, Name = "u" + id, Position = "p", Type = UnitType.Ac11C, CentralUnitConnectionId = 1 };

        // AreaCorners holds System.Windows.Point (WindowsBase, which this project does not reference).
        private static T Corners<T>(T item) where T : DrawingItemModel
        {
            // Requires an AreaCorners property whose type is a generic list with a parameterless
            // constructor. GetProperty returns null for a type without this property, and the next
            // line then throws.
            PropertyInfo corners = item.GetType().GetProperty("AreaCorners");
            var points = (IList)Activator.CreateInstance(corners.PropertyType);
            // The element type is the list's single generic argument, built from two doubles. Two
            // corners are added: (1, 2) and (30, 4).
            points.Add(Activator.CreateInstance(corners.PropertyType.GetGenericArguments()[0], 1.0, 2.0));
            points.Add(Activator.CreateInstance(corners.PropertyType.GetGenericArguments()[0], 30.0, 4.0));
            // Returns the same item, so the call can wrap an object initializer inline in Drawing.
            corners.SetValue(item, points, null);
            return item;
        }

        /// <summary>
        /// Builds one drawing with one item of each of six item types. Three of the items get area
        /// corners, and the link item nests a referenced drawing. Bool flags mostly alternate and
        /// other numbers differ per field, so a mapping that crosses two properties changes the
        /// Flatten output.
        /// </summary>
        private static DrawingModel Drawing()
        {
            var drawing = new DrawingModel { Id = 1, Name = "Plan", Description = "Ground floor", ShowInRcontrol = true, ZoomLevel = 3, ParentModelId = 7, BackgroundImageBytes = new byte[] { 9, 8, 7 }, ChangedTimeStamp = "d1" };
            drawing.Items.Add(new DrawingDoorModel
            {
                Id = 11, DrawingId = 1, Name = "Door", X = 10, Y = 20, Unit = Unit(3),
                AllowUnlockDoor = Span(5), AllowUnlockDoorAsTimeCode = Span(6), AllowLockDoorAsCode = Level(1), AllowSetCardOnlyOnDoor = Span(7),
                AllowSetPinOnlyOnDoor = Span(8), AllowSetCardAndPinOnDoor = Span(9), AllowBlockDoor = Span(10), AllowDoorOpenType1 = Level(2), AllowDoorOpenType2 = Level(3),
                ShowNameOnDrawing = Bool(true), ShowPosOnDrawing = Bool(false), IconSize = Size(120), OpenedIcon = Icon(1), ClosedIcon = Icon(2)
            });
            drawing.Items.Add(Corners(new DrawingAlarmAreaModel
            {
                Id = 12, DrawingId = 1, Name = "Area", LabelX = 5, LabelY = 6,
                AlarmArea = new AlarmAreaModel { Id = 2, Name = "A", Name2 = "A2", UnitId = 3, CentralUnitConnectionId = 1, UnitLite = Unit(3) },
                AllowTurnAlarmOn = Bool(true), AllowTurnAlarmOff = Bool(false), AllowResetAlarmAreas = Bool(true), AllowResetAlarmSections = Bool(false),
                AllowSwitchToNormalOperationMode = Bool(true), AllowSwitchToNormalOrWalkTestOperationMode = Bool(false), AllowSwitchToNormalOrServiceOperationMode = Bool(true),
                AllowSilenceAllSirens = Bool(false), AllowSilenceIndoorOutdoorSirens = Bool(true), AllowSilenceFireAlarmSirens = Bool(false),
                AllowTurnEntrenceSignalOn = Bool(true), AllowTurnEntrenceSignalOff = Bool(false), ShowNameOnDrawing = Bool(true)
            }));
            drawing.Items.Add(new DrawingAlarmSectionModel
            {
                Id = 13, DrawingId = 1, Name = "Section",
                AlarmSection = new AlarmSectionModel
                {
                    CompositeId = new AlarmSectionCompositeIdModel { AlarmAreaId = 2, UnitId = 3, UnitInputOutputNumber = 4, InputOrOutput = InputOutputType.Output },
                    UnitId = 3, Name = "S", AlarmAddress = 44, IconId = 1, InputPortNumber = 4, TypeName = "PIR", UnitName = "u3", UnitPosition = "p"
                },
                ShowNameOnDrawing = Bool(true), ShowAlarmAddressOnDrawing = Bool(false), AllowIncludeSection = Bool(true), AllowOmitSectionResuming = Bool(false),
                AllowOmitSectionPermanently = Bool(true), AllowOmitSectionUntilAlarmOn = Bool(false), AllowOmitSectionUntilNextAlarmOn = Bool(true),
                AllowResetSectionAfterAlarm = Bool(false), IconDirection = new AnglePropertyModel { Angle = 90 }, IconSize = Size(80), AlarmSectionIcon = Icon(3)
            });
            drawing.Items.Add(Corners(new DrawingAttendanceAreaModel
            {
                Id = 14, DrawingId = 1, Name = "Attendance", LabelX = 7, LabelY = 8,
                AttendanceArea = new AttendanceAreaModel { Id = 5, Name = "Hall", Name2 = "H", UnitId = 3, CentralUnitConnectionId = 1, ParentAttendanceAreaId = 4 },
                AllowAdjustCounter = Bool(true), AllowResetArea = Bool(false), AllowResetCard = Bool(true), AllowStopCounter = Bool(false),
                AllowStopAntiPassback = Bool(true), ShowNameOnDrawing = Bool(false)
            }));
            drawing.Items.Add(new DrawingCameraModel
            {
                Id = 15, DrawingId = 1, Name = "Camera",
                Camera = new CameraModel { Id = 6, Name = "Cam", CameraId = "c6", IsEnabled = true, VideoSystemId = 2, Options = "o", URL = "rtsp://cam" },
                AllowActivate = Bool(true), AllowInActivate = Bool(false), AllowShowImage = Bool(true), AllowHideImage = Bool(false),
                CameraDirection = new AnglePropertyModel { Angle = 180 }, CameraIcon = Icon(4), IconSize = Size(100), ShowNameOnDrawing = Bool(true), ShowIndexOnDrawing = Bool(false)
            });
            drawing.Items.Add(Corners(new DrawingLinkToDrawingModel
            {
                Id = 16, DrawingId = 1, Name = "Link", LabelX = 9, LabelY = 10,
                ReferencedDrawing = new DrawingModel { Id = 2, Name = "Upstairs", BackgroundImageBytes = new byte[] { 1 } },
                AllowAlarmToContinueInLinksToDrawing = Bool(true), ShowNameOnDrawing = Bool(false)
            }));
            return drawing;
        }

        #endregion

        /// <summary>
        /// "path=value" for every public property reachable from the object (images skipped: they
        /// are decoded from the byte arrays, which are compared).
        /// </summary>
        private static string Flatten(object value)
        {
            var lines = new List<string>();
            // The root path is the type name, for example "DrawingModel", so two graphs match only
            // if their roots have the same runtime type name.
            Flatten(value, value.GetType().Name, lines);
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The order of checks matters: string and byte[] are both IEnumerable and would otherwise
        /// be walked element by element.
        /// </summary>
        private static void Flatten(object value, string path, List<string> lines)
        {
            // A null value prints as "path=" with nothing after it. Value types, including enums,
            // numbers and point structs, print with their ToString.
            if (value == null || value is string || value is ValueType)
            {
                lines.Add(path + "=" + value);
                return;
            }
            if (value is byte[])
            {
                // A byte array prints as one Base64 value; for example, {9, 8, 7} becomes "CQgH".
                lines.Add(path + "=" + Convert.ToBase64String((byte[])value));
                return;
            }
            if (value is IEnumerable)
            {
                // Elements are indexed by position, so "DrawingModel.Items[0]" is the door, and a
                // reordered collection fails the comparison.
                int i = 0;
                foreach (object item in (IEnumerable)value)
                    Flatten(item, path + "[" + i++ + "]", lines);
                return;
            }
            // The runtime type name is recorded before the members, so an item that comes back as
            // a different subtype fails even when its properties match.
            lines.Add(path + ":" + value.GetType().Name);
            // Indexers are skipped because GetValue would need index arguments. Sorting by name
            // makes the line order independent of reflection order.
            foreach (PropertyInfo p in value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.PropertyType != typeof(Image)).OrderBy(p => p.Name))
                Flatten(p.GetValue(value, null), path + "." + p.Name, lines);
        }
    }
}
