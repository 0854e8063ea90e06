/*
 * Declares the operations of the server's duplex endpoint: sessions and logon, generic entity
 * reads and writes, system tree queries, event subscriptions and drawings, with pushes from the
 * server coming back through IRcardServiceCallback. Because a callback contract is set, the
 * endpoint needs a duplex, session-capable binding such as net.tcp; SessionMode.Allowed lets the
 * binding decide whether a session is used. The four inherited contracts are merged into this one,
 * so operation names must stay unique across all of them. Operation names, parameter names and
 * message types form the wire shape, so renaming any of them breaks clients built against the old
 * one.
 */
using System;
using System.ServiceModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using DaldaLia.M5.RcardService.Messages.Unit;
using DaldaLia.M5.RcardServiceContracts;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// The service contract of the server's net.tcp endpoint (…/RcardServices/RcardService).
    /// Every call takes a request stamped by the proxy (token, request id) and answers a response
    /// carrying the request id back as its correlation id. The web contracts are inherited, so the
    /// same channel can be cast to each of them.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IRcardServiceCallback))]
    public interface IRcardService : IGeneralService, IElsWebAdminService, IId06Service, IAttendanceService
    {
        #region Session

        /// <summary>
        /// GetToken and GetUserToken take the same request type and answer the same response type.
        /// The token they return is what later requests carry in RequestBase.AccessToken.
        /// </summary>
        [OperationContract]
        TokenResponse GetToken(TokenRequest request);

        [OperationContract]
        TokenResponse GetUserToken(TokenRequest request);

        [OperationContract]
        DefaultResponse Ping(DefaultRequest request);

        [OperationContract]
        ServiceVersionResponse GetServiceVersion(ServiceVersionRequest request);

        [OperationContract]
        RcardSystemResponse GetRcardSystems(DefaultRequest request);

        /// <summary>
        /// All four logon variants share LogonRequest and LogonResponse, so a change to either
        /// message type affects every one of them; Logoff and LogoffUser share LogoffRequest in the
        /// same way.
        /// </summary>
        [OperationContract]
        LogonResponse Logon(LogonRequest request);

        [OperationContract]
        LogonResponse LogonUser(LogonRequest request);

        [OperationContract]
        LogonResponse LogonUserEx(LogonRequest request);

        [OperationContract]
        LogonResponse DoubleLogon(LogonRequest request);

        [OperationContract]
        DefaultResponse Logoff(LogoffRequest request);

        [OperationContract]
        DefaultResponse LogoffUser(LogoffRequest request);

        /// <summary>
        /// Reading and writing cache data use the same request and response types, so only the
        /// operation that is called tells the two directions apart.
        /// </summary>
        [OperationContract]
        CacheResponse GetCacheData(CacheRequest request);

        [OperationContract]
        CacheResponse SetCacheData(CacheRequest request);

        [OperationContract]
        SecurityPermissionResponse GetSecurityPermission(SecurityPermissionRequest request);

        [OperationContract]
        ServerInfoResponse GetServerInfo(DefaultRequest request);

        [OperationContract]
        SystemTimeResponse GetSystemTime(DefaultRequest request);

        #endregion

        #region Entity data (typeName is the full name of the entity type)

        /// <summary>
        /// typeName is a second message part next to the request, so its parameter name is part of
        /// the wire shape. The objects returned in EntityResponse.EntityObjects deserialize only if
        /// their types are in ContractKnownTypes, which covers the public concrete DbBase
        /// subclasses.
        /// </summary>
        [OperationContract]
        EntityResponse Read(DefaultRequest request, string typeName);

        [OperationContract]
        EntityResponse ReadMany(DefaultRequest request, string typeName);

        [OperationContract]
        EntityResponse Select(DefaultRequest request, string typeName);

        [OperationContract]
        EntityResponse SelectOne(DefaultRequest request, string typeName);

        [OperationContract]
        DefaultResponse Count(DefaultRequest request, string typeName);

        /// <summary>
        /// Save and Delete take no type name: the entities travel inside the request's data. An
        /// array of entities is accepted because ContractKnownTypes registers each DbBase type
        /// together with its array form.
        /// </summary>
        [OperationContract]
        DefaultResponse Save(DefaultRequest request);

        [OperationContract]
        DefaultResponse Delete(DefaultRequest request);

        #endregion

        #region System tree

        [OperationContract]
        ItemResponse<VideoSystemTransferObject> GetVideoSystems(VideoSystemRequest request);

        [OperationContract]
        ItemResponse<CameraTransferObject> GetCameras(CameraRequest request);

        /// <summary>
        /// GetUnits filters through UnitRequest, while GetAllUnits takes only the default request;
        /// both answer UnitResponse.
        /// </summary>
        [OperationContract]
        UnitResponse GetUnits(UnitRequest request);

        [OperationContract]
        UnitResponse GetAllUnits(DefaultRequest request);

        [OperationContract]
        UnitInputResponse GetUnitsInputsByAlarmArea(UnitInputRequest request);

        [OperationContract]
        CentralUnitConnectionResponse GetCentralUnitConnections(CentralUnitConnectionRequest request);

        [OperationContract]
        CentralUnitResponse GetCentralUnits(CentralUnitRequest request);

        [OperationContract]
        TerminalBusUnitResponse GetTerminalBusUnits(TerminalBusUnitRequest request);

        [OperationContract]
        OfflineUnitResponse GetOfflineUnits(OfflineUnitRequest request);

        [OperationContract]
        OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(OfflineUnitBinaryDataRequest request);

        [OperationContract]
        OfflineUnitBinaryLogDataResponse SetOfflineUnitBinaryLogData(OfflineUnitBinaryLogDataRequest request);

        /// <summary>
        /// A command sent typed as AbstractRaCliCommand, as RcontrolTransferObject carries it,
        /// deserializes only if it is a public concrete subclass from that type's assembly, because
        /// only those are listed in ContractKnownTypes.
        /// </summary>
        [OperationContract]
        DefaultResponse ControlUnit(ControlUnitRequest request);

        [OperationContract]
        AlarmRefResponse GetAllAlarmRefs(DefaultRequest request);

        [OperationContract]
        AlarmTextResponse GetAllAlarmTextRefs(DefaultRequest request);

        [OperationContract]
        IAlarmRefsResponse GetAllIAlarmRefs(DefaultRequest request);

        [OperationContract]
        IAlarmTypesResponse GetAllIAlarmTypes(DefaultRequest request);

        [OperationContract]
        IAlarmInputTypesResponse GetAllIAlarmInputTypes(DefaultRequest request);

        [OperationContract]
        ZoneResponse GetZones(DefaultRequest request);

        [OperationContract]
        SystemTreeConnectionResponse GetSystemTreeConnections(DefaultRequest request);

        [OperationContract]
        DomainResponse GetDomains(DomainRequest request);

        [OperationContract]
        EventWindowResponse GetEventWindows(DefaultRequest request);

        [OperationContract]
        AttendanceAreaResponse GetAttendanceAreas(AttendanceAreaRequest request);

        /// <summary>
        /// The relation queries return objects typed as TransferObject. Any non-abstract subclass
        /// from TransferObject's assembly can arrive here, since TransferObject names all of them
        /// as known types.
        /// </summary>
        [OperationContract]
        ChildRelationResponse GetChildRelation(ChildRelationRequest request);

        [OperationContract]
        ChildrenResponse GetChildren(ChildrenRequest request);

        [OperationContract]
        ReferencingObjectsResponse GetReferencingObjects(ReferencingObjectsRequest request);

        #endregion

        #region Events

        [OperationContract]
        DefaultResponse ForceRefreshAllStates(DefaultRequest request);

        /// <summary>
        /// Starts the pushes of the callback contract to the calling session, and
        /// UnsubscribeToEvents undoes this. The callbacks are one-way, so the server does not wait
        /// for the client to handle them.
        /// </summary>
        [OperationContract]
        DefaultResponse SubscribeToEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToEvents(DefaultRequest request);

        /// <summary>
        /// SubscribeToAsynWorkEvents and its unsubscribe form an operation pair of their own,
        /// separate from SubscribeToEvents.
        /// </summary>
        [OperationContract]
        DefaultResponse SubscribeToAsynWorkEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToAsynWorkEvents(DefaultRequest request);

        #endregion

        #region Drawings

        /// <summary>
        /// The first five drawing operations take DrawingRequest and answer
        /// ItemResponse&lt;DrawingTransferObject&gt;; GetDrawingItemBackground differs in both its
        /// request and its response type.
        /// </summary>
        [OperationContract]
        ItemResponse<DrawingTransferObject> GetDrawing(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> SetDrawing(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> SetShowInRControl(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> GetAllRControlDrawings(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> GetDrawingBackground(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingItemIconTransferObject> GetDrawingItemBackground(DrawingItemIconRequest request);

        [OperationContract]
        DefaultResponse ClearDrawingCache(DefaultRequest request);

        /// <summary>
        /// Returns only a DefaultResponse, so any result beyond the status has to travel in its
        /// object-typed Data member, whose runtime type must be one of ContractKnownTypes.Types.
        /// </summary>
        [OperationContract]
        DefaultResponse GetAlarmSystemAccessLevelNames(DefaultRequest request);

        [OperationContract]
        DrawingItemResponse CreateDrawingItem(DrawingItemRequest request);

        [OperationContract]
        DrawingItemIconResponse DrawingItemIconMessages(DrawingItemIconRequest request);

        [OperationContract]
        DrawingUnitRelationResponse DrawingUnitRelations(DrawingUnitRelationRequest request);

        [OperationContract]
        DrawingUnitRelationStatusResponse GetRelationStatus(DrawingUnitRelationStatusRequest request);

        /// <summary>
        /// GetAllStateWindows and UpgradeStateWindow share StateWindowRequest and
        /// StateWindowResponse.
        /// </summary>
        [OperationContract]
        StateWindowResponse GetAllStateWindows(StateWindowRequest request);

        [OperationContract]
        StateWindowResponse UpgradeStateWindow(StateWindowRequest request);

        [OperationContract]
        DefaultResponse PublishAllDrawings(PublishDrawingRequest request);

        #endregion
    }
}
