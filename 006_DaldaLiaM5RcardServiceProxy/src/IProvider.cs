/*
 * Declares the client-side session contract to an Rcard service: finding services on the network,
 * connecting, logging on and off, and reading units, video systems, alarms, domains and object
 * relations. It exposes the IProxy it connects through and keeps logon, theme and connection state
 * as properties. Server happenings arrive through events, and subscribe calls come in pairs with
 * matching unsubscribe calls for general events and for async work events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.DataAccessContract;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using SystemResources;
using DaldaLia.M5.DataAccessContract.RaCliCommand;

namespace DaldaLia.M5.RcardService.Proxy
{
    public interface IProvider
    {
        /// <summary>
        /// Exposes the IProxy, so callers can reach the raw service instance and its session
        /// fields.
        /// </summary>
        IProxy Proxy { get; }
        bool IsLoggedOn { get; }
        string ThemeName { get; set; }
        bool IsAutoLoggedOut { get; set; }
        ConnectionDetails ConnectionDetails { get; set; }

        void ForceDebugMode();
        void ForceLiveMode();
        IEnumerable<RcardServiceModel> FindRcardServicesOnNetwork();

        Version GetServiceVersion();
        /// <summary>
        /// This overload accepts one of the models returned by FindRcardServicesOnNetwork, and
        /// GetRcardSystems takes the same model.
        /// </summary>
        Version GetServiceVersion(RcardServiceModel service);
        IEnumerable<RcardSystemModel> GetRcardSystems(RcardServiceModel rcardService);

        /// <summary>
        /// These take the same endpoint and identity strings as the IProxy methods of the same
        /// names, which also take a callback instance.
        /// </summary>
        void Connect(string endPointAddress, string identity);
        void ConnectUser(string endPointAddress, string identity);

        /// <summary>
        /// The logon variants differ in extra credentials: LogonUser adds a web user and password,
        /// and LogonUserEx replaces the web password with a security type and hands a string back
        /// through its out parameter.
        /// </summary>
        void Logon(RcardSystemModel rcardSystem, int language, string userName, string password);
        void LogonUser(RcardSystemModel rcardSystem, int language, string userName, string password, string webUser, string webPass);
        void LogonUserEx(RcardSystemModel rcardSystem, int language, string userName, string password, string webUser, string secType, out string secStart);

        void DoubleLogon(string userName, string password);

        /// <summary>
        /// LogonSilently takes a connection guid and a language instead of a user name and
        /// password.
        /// </summary>
        void LogonSilently(string connectionGuid, int language);
        void Logoff();
        void LogoffUser();

        /// <summary>
        /// Cache data is a string key with a string value, and the getter returns its value through
        /// an out parameter.
        /// </summary>
        void GetCacheData(string key, out string value);
        void SetCacheData(string key, string value);

        SecurityPermission GetSecurityPermission(ApplicationFeature feature);

        ObservableCollection<VideoSystemModel> GetAllVideoSystems();
        CameraModel GetCamera(int cameraId);
        ObservableCollection<CameraModel> GetCameras(VideoSystemModel videoSystem);
        VideoSystemModel GetVideoSystem(int videoSystemId);

        /// <summary>
        /// Lookups come as overloads by model or by id: GetCentralUnits takes a model or a
        /// connection id with a parent id, and GetUnits takes a connection model, a unit model or a
        /// parent id.
        /// </summary>
        ObservableCollection<CentralUnitConnectionModel> GetCentralUnitConnections(DomainModel domainModel);
        ObservableCollection<CentralUnitModel> GetCentralUnits(
            CentralUnitModel centralUnitModel);
        ObservableCollection<CentralUnitModel> GetCentralUnits(int centralUnitConnectionId, int parentId);

        ObservableCollection<UnitLiteModel> GetUnits(
            CentralUnitConnectionModel connectionModel);
        ObservableCollection<UnitLiteModel> GetUnits(UnitLiteModel unitLiteModel);
        ObservableCollection<UnitLiteModel> GetUnits(int parentId);

        TerminalBusUnitModel GetTerminalBusUnit(int terminalBusUnitId);
        ObservableCollection<TerminalBusUnitModel> GetTerminalBusUnits(int unitId);

        ObservableCollection<OfflineUnitModel> GetOfflineUnits(int domainId);
        /// <summary>
        /// includeDeploymentData lets a caller ask for the offline unit's binary data with or
        /// without deployment data.
        /// </summary>
        OfflineBinaryData GetOfflineUnitBinaryData(int domainId, int offlineUnitId, bool includeDeploymentData);

        ObservableCollection<AlarmSectionModel> GetUnitsInputsByAlarmArea(int unitId, int alarmAreaId);

        ObservableCollection<UnitLiteModel> GetUnitsThatSupportDrawings();
        List<UnitTransferObject> GetAllUnits();
        UnitModel GetUnit(int unitId);
        /// <summary>
        /// The log data array is passed with a separate length, along with an unsigned 16-bit
        /// address and the bootloader, firmware and hardware numbers as ints.
        /// </summary>
        void SetOfflineUnitData(int id, ushort address, byte[] logData, int logDataLength, string syncStamp,
            string readerOptions, int bootloaderVersion, int firmwareVersion, int hardwareRevision);
        /// <summary>
        /// Takes any AbstractRaCliCommand subclass and reports the outcome only as a bool.
        /// </summary>
        bool ControlUnit(AbstractRaCliCommand command);

        List<AlarmRefTransferObject> GetAllAlarmRefs();
        List<AlarmTextTransferObject> GetAlarmTextRefs();
        List<IAlarmRefsTransferObject> GetIAlarmRefs();
        List<IAlarmTypesTransferObject> GetIAlarmTypes();
        List<IAlarmInputTypesTransferObject> GetIAlarmInputTypes();
        List<ZoneTransferObject> GetZones();

        DateTime GetSystemTime();

        /// <summary>
        /// Both credentials default to empty strings, so InitServerInfo can be called with no
        /// arguments.
        /// </summary>
        void InitServerInfo(string userName = "", string password = "");

        ObservableCollection<AttendanceAreaModel> GetAttendanceAreas();

        ObservableCollection<DomainModel> GetAllDomains();

        /// <summary>
        /// Relations are queried from a BaseModel plus a selector enum: a child relation or the
        /// children of a parent, or the objects that reference a target.
        /// </summary>
        ChildRelationModel GetChildRelation(BaseModel parentObject, ChildRelationObjectTypes childRelationObjectTypes);
        ObservableCollection<BaseModel> GetChildren(BaseModel parentObject, ChildRelationObjectTypes childRelationObjectTypes);
        ObservableCollection<BaseModel> GetReferencingObjects(BaseModel targetObject, ReferencingObjectTypes referencingObjectTypes);

        List<EventWindowTransferObject> GetEventWindows();
        List<SystemTreeConnectionTransferObject> GetSystemTreeConnections();

        /// <summary>
        /// Each event uses its own argument type, so handlers for events, alarms, attendance,
        /// zones, system time and server work are attached separately.
        /// </summary>
        event EventHandler<RaEvent> EventAdded;
        event EventHandler<RaAlarm> AlarmAdded;
        event EventHandler<RaAttendanceEvent> AttendanceEventAdded;
        event EventHandler<ExtraEvent> ExtraEventAdded;
        event EventHandler<RaAlarmAreaEvent> ZoneEventAdded;
        event EventHandler<SystemTimeEventArgs> SystemTimeChanged;
        event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;
        event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

        void ForceRefreshAllStates();

        /// <summary>
        /// Each subscribe method has an unsubscribe counterpart, so a caller that subscribes should
        /// call the matching unsubscribe when it is done.
        /// </summary>
        void SubscribeToEvents();
        void UnsubscribeToEvents();
        void SubscribeToAsynWorkEvents();
        void UnsubscribeToAsynWorkEvents();
    }
}
