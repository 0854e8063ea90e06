/*
 * Registers two-way AutoMapper maps between the Rcard model classes and their transfer objects,
 * then offers static helpers that convert in either direction through AutoMapper's static Mapper.
 * ConfigureAutoMapper runs the video-system and attendance-area setup, registers the remaining
 * pairs itself, then runs the drawing setup, so all of the configuration ends up in one shared,
 * process-wide Mapper. The helpers read that same global state, so ConfigureAutoMapper has to run
 * before any of them is called, or the maps they need do not exist yet. With a debugger attached,
 * the maps are checked for unmapped destination members at several points, and a failing check
 * throws.
 */
using AutoMapper;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SystemResources;
using TransferObject = DaldaLia.M5.RcardService.DataTransferObjects.TransferObject;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Has no fields of its own. Every map goes into AutoMapper's static Mapper, so the instance
    /// method that configures and the static conversion methods work on the same global map set.
    /// </summary>
    public class ProxyDtoMapper
    {
        public ProxyDtoMapper()
        {
        }

        /// <summary>
        /// Registers every model/transfer pair in a fixed order and ends with the debugger-only
        /// validation, which sees all maps added up to that point. Each CreateMap adds to the
        /// process-wide Mapper, so this has to run before the first conversion through the static
        /// helpers.
        /// </summary>
        public void ConfigureAutoMapper()
        {
            //invoke seperate methods to map and configure seperate models and transferobjects
            ConfigureVideoSystemMapping();
            ConfigureAttendanceAreaMapping();
            // Include means that when an AttendanceAreaModel is mapped and a TransferObject is
            // requested, the derived map is used, so the result is an AttendanceAreaTransferObject
            // rather than a bare base object. The reverse map below does the same going back.
            Mapper.CreateMap<BaseModel, TransferObject>()
                .Include<AttendanceAreaModel, AttendanceAreaTransferObject>();
            Mapper.CreateMap<TransferObject, BaseModel>()
                .Include<AttendanceAreaTransferObject, AttendanceAreaModel>();

            Mapper.CreateMap<UnitLiteModel, UnitLiteTransferObject>()
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type));
            Mapper.CreateMap<UnitLiteTransferObject, UnitLiteModel>()
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Type));


            Mapper.CreateMap<AnglePropertyModel, AnglePropertyTransferObject>();
            // A plain BoolPropertyModel never fills IsAccessLevelSecurity or AccessLevel, so they
            // keep the transfer object's default values. The map from
            // BoolWithAccessLevelPropertyModel into the same transfer type has no such ignores, so
            // there those members are matched by name.
            Mapper.CreateMap<BoolPropertyModel, BoolPropertyTransferObject>()
                .ForMember(dest => dest.IsAccessLevelSecurity, opt => opt.Ignore())
                .ForMember(dest => dest.AccessLevel, opt => opt.Ignore());
            Mapper.CreateMap<BoolWithAccessLevelPropertyModel, BoolPropertyTransferObject>();
            Mapper.CreateMap<BoolWithTimeSpanPropertyModel, BoolWithTimeSpanPropertyTransferObject>();

            // Group, Description and Comment are never written when mapping from a transfer
            // object, so they keep whatever the new model instance starts with. The same rule
            // appears on each property-model map below.
            Mapper.CreateMap<AnglePropertyTransferObject, AnglePropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());
            Mapper.CreateMap<BoolPropertyTransferObject, BoolPropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());
            // BoolPropertyTransferObject can become either BoolPropertyModel or
            // BoolWithAccessLevelPropertyModel. Which one comes out depends only on the
            // destination type the caller asks for.
            Mapper.CreateMap<BoolPropertyTransferObject, BoolWithAccessLevelPropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());
            Mapper.CreateMap<BoolWithTimeSpanPropertyTransferObject, BoolWithTimeSpanPropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());

            Mapper.CreateMap<AlarmAreaModel, AlarmAreaTransferObject>();
            Mapper.CreateMap<AlarmAreaTransferObject, AlarmAreaModel>();

            Mapper.CreateMap<AlarmSystemModel, AlarmSystemTransferObject>();
            Mapper.CreateMap<AlarmSystemTransferObject, AlarmSystemModel>();

            Mapper.CreateMap<DomainModel, DomainTransferObject>();
            Mapper.CreateMap<DomainTransferObject, DomainModel>();

            Mapper.CreateMap<UnitModel, UnitTransferObject>();
            Mapper.CreateMap<UnitTransferObject, UnitModel>();

            Mapper.CreateMap<AlarmSectionModel, AlarmSectionTransferObject>();
            Mapper.CreateMap<AlarmSectionTransferObject, AlarmSectionModel>();

            Mapper.CreateMap<AlarmSectionCompositeIdModel, AlarmSectionCompositeIdTransferObject>();
            Mapper.CreateMap<AlarmSectionCompositeIdTransferObject, AlarmSectionCompositeIdModel>();

            // These register type-wide conversions. Wherever a map meets an Image source and a
            // byte[] destination, or the reverse, AutoMapper calls the converter instead of
            // mapping member by member.
            Mapper.CreateMap<System.Drawing.Image, byte[]>().ConvertUsing(new ImageTypeConverter());
            Mapper.CreateMap<byte[], System.Drawing.Image>().ConvertUsing(new ByteTypeConverter());

            //VideoSystem
            Mapper.CreateMap<CameraModel, CameraTransferObject>();
            Mapper.CreateMap<CameraTransferObject, CameraModel>();

            Mapper.CreateMap<CentralUnitConnectionModel, CentralUnitConnectionTransferObject>();
            Mapper.CreateMap<CentralUnitConnectionTransferObject, CentralUnitConnectionModel>();

            Mapper.CreateMap<AttendanceAreaTransferObject, AttendanceAreaModel>();
            Mapper.CreateMap<AttendanceAreaModel, AttendanceAreaTransferObject>();

            Mapper.CreateMap<CentralUnitModel, CentralUnitTransferObject>();
            Mapper.CreateMap<CentralUnitTransferObject, CentralUnitModel>();

            Mapper.CreateMap<TerminalBusUnitTransferObject, TerminalBusUnitModel>();
            Mapper.CreateMap<TerminalBusUnitModel, TerminalBusUnitTransferObject>();

            Mapper.CreateMap<ChildRelationModel, ChildRelationTransferObject>();
            Mapper.CreateMap<ChildRelationTransferObject, ChildRelationModel>();

            Mapper.CreateMap<RcardSystemTransferObject, RcardSystemModel>();
            Mapper.CreateMap<RcardSystemModel, RcardSystemTransferObject>();

            Mapper.CreateMap<SecurityPermissionTransferObject, SecurityPermission>();
            // ChangedTimeStamp on the transfer object is not filled from a SecurityPermission, so
            // it keeps its default value.
            Mapper.CreateMap<SecurityPermission, SecurityPermissionTransferObject>()
                .ForMember(dest => dest.ChangedTimeStamp, opt => opt.Ignore());

            Mapper.CreateMap<OfflineUnitTransferObject, OfflineUnitModel>()
                .ForMember(model => model.DomainId, opt => opt.MapFrom(o => int.Parse(o.DomainId)));
            Mapper.CreateMap<OfflineUnitModel, OfflineUnitTransferObject>()
                .ForMember(model => model.DomainId, opt => opt.MapFrom(o => o.DomainId.ToString()));


            ConfigureDrawingMapping();

            // AssertConfigurationIsValid throws if any destination member of a registered map is
            // neither mapped nor ignored. It runs only under a debugger, so normal runs skip the
            // check.
            if (Debugger.IsAttached)
                Mapper.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Registers the video-system and camera pairs. It runs first in ConfigureAutoMapper,
        /// before any other map is added.
        /// </summary>
        private void ConfigureVideoSystemMapping()
        {
            Mapper.CreateMap<VideoSystemModel, VideoSystemTransferObject>();
            Mapper.CreateMap<VideoSystemTransferObject, VideoSystemModel>();

            Mapper.CreateMap<CameraModel, CameraTransferObject>();
            Mapper.CreateMap<CameraTransferObject, CameraModel>();
        }

        /// <summary>
        /// Registers the attendance-area pair in both directions. It is called second, before the
        /// base TransferObject maps that Include this pair.
        /// </summary>
        private void ConfigureAttendanceAreaMapping()
        {
            Mapper.CreateMap<AttendanceAreaModel, AttendanceAreaTransferObject>();
            Mapper.CreateMap<AttendanceAreaTransferObject, AttendanceAreaModel>();
        }

        private void ConfigureDrawingMapping()
        {
            // The int cast drops the fraction toward zero, so a label at 12.7 becomes 12 and -3.9
            // becomes -3. Mapping back gives 12.0, not the original value.
            Mapper.CreateMap<DrawingAlarmAreaModel, DrawingAlarmAreaTransferObject>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (int)model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (int)model.LabelY));

            // This check covers only the maps registered so far in the process.
            if (Debugger.IsAttached)
                Mapper.AssertConfigurationIsValid();
            // Going from int to double is exact, so LabelX 12 comes back as 12.0. AllProperties
            // and AllCommandProperties are left to the model instance and are not written by the
            // mapping.
            Mapper.CreateMap<DrawingAlarmAreaTransferObject, DrawingAlarmAreaModel>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (double)model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (double)model.LabelY))
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore());

            // A drawing item mapped where DrawingItemTransferObject is requested comes out as the
            // matching derived transfer type. For example, a DrawingDoorModel becomes a
            // DrawingDoorTransferObject. Each included pair also has its own CreateMap further
            // down.
            Mapper.CreateMap<DrawingItemModel, DrawingItemTransferObject>()
                .Include<DrawingAlarmAreaModel, DrawingAlarmAreaTransferObject>()
                .Include<DrawingAlarmSectionModel, DrawingAlarmSectionTransferObject>()
                .Include<DrawingAttendanceAreaModel, DrawingAttendanceAreaTransferObject>()
                .Include<DrawingCameraModel, DrawingCameraTransferObject>()
                .Include<DrawingDoorModel, DrawingDoorTransferObject>()
                .Include<DrawingLinkToDrawingModel, DrawingLinkToDrawingTransferObject>();


            if (Debugger.IsAttached)
                Mapper.AssertConfigurationIsValid();


            // Include returns the same base mapping expression, so each ForMember in this chain
            // configures the DrawingItemTransferObject-to-DrawingItemModel map. The cast to
            // DrawingDoorModel is how a member that only the door model has is named from the base
            // map.
            Mapper.CreateMap<DrawingItemTransferObject, DrawingItemModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .Include<DrawingAlarmAreaTransferObject, DrawingAlarmAreaModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .Include<DrawingAlarmSectionTransferObject, DrawingAlarmSectionModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .Include<DrawingAttendanceAreaTransferObject, DrawingAttendanceAreaModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .Include<DrawingCameraTransferObject, DrawingCameraModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .Include<DrawingDoorTransferObject, DrawingDoorModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore())
                .ForMember(dest => ((DrawingDoorModel)dest).AllowDoorReset, opt => opt.Ignore())
                .Include<DrawingLinkToDrawingTransferObject, DrawingLinkToDrawingModel>()
                .ForMember(dest => dest.AllProperties, opt => opt.Ignore())
                .ForMember(dest => dest.AllCommandProperties, opt => opt.Ignore());

            Mapper.CreateMap<DrawingAlarmSectionTransferObject, DrawingAlarmSectionModel>();
            Mapper.CreateMap<DrawingAlarmSectionModel, DrawingAlarmSectionTransferObject>();

            // The label conversion matches the alarm-area map: int to double going in, truncating
            // double to int going out.
            Mapper.CreateMap<DrawingAttendanceAreaTransferObject, DrawingAttendanceAreaModel>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (double) model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (double) model.LabelY));
            Mapper.CreateMap<DrawingAttendanceAreaModel, DrawingAttendanceAreaTransferObject>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (int) model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (int) model.LabelY))
                .ForMember(dest => dest.AreaCorners, opt => opt.MapFrom(src => src.AreaCorners.ToArray()));

            Mapper.CreateMap<DrawingCameraModel, DrawingCameraTransferObject>();
            Mapper.CreateMap<DrawingCameraTransferObject, DrawingCameraModel>();

            Mapper.CreateMap<DrawingDoorTransferObject, DrawingDoorModel>();
            Mapper.CreateMap<DrawingDoorModel, DrawingDoorTransferObject>();

            Mapper.CreateMap<DrawingLinkToDrawingTransferObject, DrawingLinkToDrawingModel>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (double)model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (double)model.LabelY));
            Mapper.CreateMap<DrawingLinkToDrawingModel, DrawingLinkToDrawingTransferObject>()
                .ForMember(o => o.LabelX, opt => opt.MapFrom(model => (int)model.LabelX))
                .ForMember(o => o.LabelY, opt => opt.MapFrom(model => (int)model.LabelY));
    
            // The image travels as bytes both ways. The transfer object's BackgroundImage fills
            // the model's BackgroundImageBytes, and the model's BackgroundImage property is not
            // written by this map.
            Mapper.CreateMap<DrawingTransferObject, DrawingModel>()
                .ForMember(model => model.BackgroundImage, opt => opt.Ignore())
                .ForMember(model => model.BackgroundImageBytes, opt => opt.MapFrom(o => o.BackgroundImage));
            Mapper.CreateMap<DrawingModel, DrawingTransferObject>()
                .ForMember(o => o.BackgroundImage, opt => opt.Ignore())
                .ForMember(o => o.BackgroundImage, opt => opt.MapFrom(model => model.BackgroundImageBytes));

            // The icon moves between the model's ItemIconByte and the transfer object's ItemIcon.
            // The model's ItemIcon property is not written when mapping back.
            Mapper.CreateMap<DrawingItemIconModel, DrawingItemIconTransferObject>()
                .ForMember(o => o.ItemIcon, opt => opt.Ignore())
                .ForMember(o => o.ItemIcon, opt => opt.MapFrom(model => model.ItemIconByte));
            Mapper.CreateMap<DrawingItemIconTransferObject, DrawingItemIconModel>()
                .ForMember(model => model.ItemIcon, opt => opt.Ignore())
                .ForMember(model => model.ItemIconByte, opt => opt.MapFrom(o => o.ItemIcon));

            Mapper.CreateMap<DrawingItemIconPropertyModel, DrawingItemIconPropertyTransferObject>();
            Mapper.CreateMap<DrawingItemIconPropertyTransferObject, DrawingItemIconPropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());;

            Mapper.CreateMap<DrawingItemIconSizePropertyModel, DrawingItemIconSizePropertyTransferObject>();
            Mapper.CreateMap<DrawingItemIconSizePropertyTransferObject, DrawingItemIconSizePropertyModel>()
                .ForMember(dest => dest.Group, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.Comment, opt => opt.Ignore());;

            Mapper.CreateMap<DrawingUnitRelationModel, DrawingUnitRelationTransferObject>();
            Mapper.CreateMap<DrawingUnitRelationTransferObject, DrawingUnitRelationModel>();

            // Final debugger-only check, after all drawing maps have been registered.
            if (Debugger.IsAttached)
                Mapper.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Mapper.Map with an object argument takes the source type from the runtime type of obj. A
        /// derived model therefore finds its own map, and a pair with no map throws an AutoMapper
        /// mapping exception.
        /// </summary>
        internal static TDestination ToDataTransferObject<TDestination>(BaseModel obj)
        {
            return Mapper.Map<TDestination>(obj);
        }

        /// <summary>
        /// The list is mapped element by element into TDestination, such as a transfer-object
        /// array, using the element maps configured above.
        /// </summary>
        internal static TDestination ToDataTransferObject<TDestination>(List<BaseModel> obj)
        {
            return Mapper.Map<TDestination>(obj);

        }

        /// <summary>
        /// This is the reverse of ToDataTransferObject. The transfer object's runtime type and
        /// TDestination together choose the map, so one transfer type can yield different model
        /// types.
        /// </summary>
        internal static TDestination FromDataTransferObject<TDestination>(TransferObject obj)
        {
            return Mapper.Map<TDestination>(obj);
        }

        /// <summary>
        /// Each array element is mapped into the collection type TDestination through the same
        /// element maps.
        /// </summary>
        internal static TDestination FromDataTransferObject<TDestination>(TransferObject[] obj)
        {
            return Mapper.Map<TDestination>(obj);
        }
        /// <summary>
        /// A new Version is cloned from the given one, so undefined Build or Revision parts stay
        /// undefined, and a null version throws NullReferenceException.
        /// </summary>
        internal static Version FromDataTransferObject(Version version)
        {
            // Clone returns object, so the cast restores the Version type. No AutoMapper map is
            // involved, so this overload also works before ConfigureAutoMapper has run.
            return (Version)version.Clone();
        }

    }
}
