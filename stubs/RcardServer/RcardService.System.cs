// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The system tree, unit, alarm, camera, event and drawing calls, each answered plainly from the in-memory
// rows (units, connections, systems, cameras) or an in-memory drawing list. No door controller is connected
// to this stand-in: commands to units are refused, and it has no alarm, attendance or offline-unit data.
// RControl needs its licence, which this stand-in does not hold.
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using DaldaLia.M5.RcardService.Messages.Unit;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;
using SystemResources.Unit;

namespace RcardServer
{
    public partial class RcardService
    {
        private readonly Dictionary<int, DrawingTransferObject> _drawings = new Dictionary<int, DrawingTransferObject>();
        private readonly Dictionary<int, DrawingItemIconTransferObject> _icons = new Dictionary<int, DrawingItemIconTransferObject>();
        private readonly List<DrawingUnitRelationTransferObject> _relations = new List<DrawingUnitRelationTransferObject>();

        // Central units are the units of type 32.
        private const string CentralUnitType = "32";

        #region Units and system tree

        public ItemResponse<VideoSystemTransferObject> GetVideoSystems(VideoSystemRequest request)
        {
            // No video system is set up in this stand-in.
            return Call<ItemResponse<VideoSystemTransferObject>>(request, Need.Logon, (s, r) =>
            {
                if (request.IsSingleVideoSystemRequest)
                {
                    throw new ArgumentException("No such video system: " + request.VideoSystemId);
                }

                r.Items = new VideoSystemTransferObject[0];
            });
        }

        public ItemResponse<CameraTransferObject> GetCameras(CameraRequest request)
        {
            return Call<ItemResponse<CameraTransferObject>>(request, Need.Logon, (s, r) =>
            {
                var cameras = _store.All<Camera>().Select(c => Map<CameraTransferObject>(c)).ToList();
                if (request.IsSingleCameraRequest)
                {
                    r.Item = cameras.FirstOrDefault(c => c.Id == request.CameraId) ?? throw new ArgumentException("No such camera: " + request.CameraId);
                }
                else
                {
                    r.Items = cameras.Where(c => request.VideoSystem == null || c.VideoSystemId == request.VideoSystem.Id).ToArray();
                }
            });
        }

        public UnitResponse GetUnits(UnitRequest request)
        {
            return Call<UnitResponse>(request, Need.Logon, (s, r) =>
            {
                var units = _store.All<Unit>();
                switch (request.RequestType)
                {
                    case UnitRequestType.UNIT_COMPLETE:
                        r.Unit = UnitTo<UnitTransferObject>(units.FirstOrDefault(u => u.Id == request.QueryId) ?? throw new ArgumentException("No such unit: " + request.QueryId));
                        break;
                    case UnitRequestType.SUBORDINATE_UNITS_OFFSPRING_OFFSPRING:
                        // Units under the given unit (or connection), and their units in turn.
                        var found = new List<Unit>();
                        var parents = new HashSet<int> { request.QueryId };
                        List<Unit> next;
                        while ((next = units.Where(u => !found.Contains(u) && ((u.Parent.HasValue && parents.Contains(u.Parent.Value)) ||
                                                                               (found.Count == 0 && u.ConNumber == request.QueryId && (u.Parent ?? 0) == 0))).ToList()).Count > 0)
                        {
                            found.AddRange(next);
                            parents = new HashSet<int>(next.Select(u => u.Id));
                        }

                        r.Units = found.Select(UnitTo<UnitLiteTransferObject>).ToArray();
                        break;
                    default:
                        r.Units = units.Select(UnitTo<UnitLiteTransferObject>).ToArray();
                        break;
                }
            });
        }

        public UnitResponse GetAllUnits(DefaultRequest request)
        {
            return Call<UnitResponse>(request, Need.Logon, (s, r) => r.CompleteUnits = _store.All<Unit>().Select(UnitTo<UnitTransferObject>).ToArray());
        }

        public UnitInputResponse GetUnitsInputsByAlarmArea(UnitInputRequest request)
        {
            // No alarm system data in this stand-in.
            return Call<UnitInputResponse>(request, Need.Logon, (s, r) => r.AlarmSections = new AlarmSectionTransferObject[0]);
        }

        public CentralUnitConnectionResponse GetCentralUnitConnections(CentralUnitConnectionRequest request)
        {
            return Call<CentralUnitConnectionResponse>(request, Need.Logon, (s, r) =>
                r.CentralUnitConnections = _store.All<Connection>().Where(c => (c.RaSystem ?? request.QueryId) == request.QueryId)
                    .Select(c => Map<CentralUnitConnectionTransferObject>(c)).ToArray());
        }

        public CentralUnitResponse GetCentralUnits(CentralUnitRequest request)
        {
            return Call<CentralUnitResponse>(request, Need.Logon, (s, r) =>
            {
                var central = _store.All<Unit>().Where(u => u.Type == CentralUnitType);
                central = request.RequestType == CentralUnitRequest.CentralUnitRequestTypes.GET_SUBORDINATE_CENTRAL_UNITS_WITH_PARENTID
                    ? central.Where(u => u.ConNumber == request.QueryId && (u.Parent ?? 0) == request.QueryIdTwo)
                    : central.Where(u => u.Parent == request.QueryId);
                r.CentralUnits = central.Select(u => new CentralUnitTransferObject { Id = u.Id, Name = u.Name, Position = u.Pos }).ToArray();
            });
        }

        public TerminalBusUnitResponse GetTerminalBusUnits(TerminalBusUnitRequest request)
        {
            // No terminal bus units in this stand-in.
            return Call<TerminalBusUnitResponse>(request, Need.Logon, (s, r) => r.TerminalBusUnits = new TerminalBusUnitTransferObject[0]);
        }

        public OfflineUnitResponse GetOfflineUnits(OfflineUnitRequest request)
        {
            return Call<OfflineUnitResponse>(request, Need.Logon, (s, r) =>
                r.OfflineUnits = _store.All<OfflineUnit>().Select(o => Map<OfflineUnitTransferObject>(o)).ToArray());
        }

        public OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(OfflineUnitBinaryDataRequest request)
        {
            return Call<OfflineUnitBinaryDataResponse>(request, Need.Logon, (s, r) =>
            {
                if (_store.Find<OfflineUnit>(request.OfflineUnitId) == null)
                {
                    throw new ArgumentException("No such offline unit: " + request.OfflineUnitId);
                }

                // Nothing to deploy: this stand-in holds no configuration for offline units.
                r.IsDeviceConfigValid = false;
                r.ErrorCode = 0;
            });
        }

        public OfflineUnitBinaryLogDataResponse SetOfflineUnitBinaryLogData(OfflineUnitBinaryLogDataRequest request)
        {
            return Call<OfflineUnitBinaryLogDataResponse>(request, Need.Logon, (s, r) =>
            {
                if (_store.Find<OfflineUnit>(request.OfflineUnitId) == null)
                {
                    throw new ArgumentException("No such offline unit: " + request.OfflineUnitId);
                }
            });
        }

        public DefaultResponse ControlUnit(ControlUnitRequest request)
        {
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                throw new InvalidOperationException("No door controller is connected to this server: the command was not sent."));
        }

        public AlarmRefResponse GetAllAlarmRefs(DefaultRequest request) =>
            Call<AlarmRefResponse>(request, Need.Logon, (s, r) => r.AlarmRefs = new AlarmRefTransferObject[0]);

        public AlarmTextResponse GetAllAlarmTextRefs(DefaultRequest request) =>
            Call<AlarmTextResponse>(request, Need.Logon, (s, r) => r.AlarmTextRefs = new AlarmTextTransferObject[0]);

        public IAlarmRefsResponse GetAllIAlarmRefs(DefaultRequest request) =>
            Call<IAlarmRefsResponse>(request, Need.Logon, (s, r) => r.IAlarmRefs = new IAlarmRefsTransferObject[0]);

        public IAlarmTypesResponse GetAllIAlarmTypes(DefaultRequest request) =>
            Call<IAlarmTypesResponse>(request, Need.Logon, (s, r) => r.IAlarmTypes = new IAlarmTypesTransferObject[0]);

        public IAlarmInputTypesResponse GetAllIAlarmInputTypes(DefaultRequest request) =>
            Call<IAlarmInputTypesResponse>(request, Need.Logon, (s, r) => r.IAlarmInputTypes = new IAlarmInputTypesTransferObject[0]);

        public ZoneResponse GetZones(DefaultRequest request) =>
            Call<ZoneResponse>(request, Need.Logon, (s, r) => r.Zones = _store.All<Zone>().Select(z => Map<ZoneTransferObject>(z)).ToArray());

        public SystemTreeConnectionResponse GetSystemTreeConnections(DefaultRequest request) =>
            Call<SystemTreeConnectionResponse>(request, Need.Logon, (s, r) =>
                r.SystemTreeConnections = _store.All<Connection>().Select(c => Map<SystemTreeConnectionTransferObject>(c)).ToArray());

        public DomainResponse GetDomains(DomainRequest request) =>
            Call<DomainResponse>(request, Need.Logon, (s, r) =>
                r.Domains = _store.All<RaSystem>().Select(d => new DomainTransferObject { Id = d.Id, Name = d.Name }).ToArray());

        public EventWindowResponse GetEventWindows(DefaultRequest request) =>
            Call<EventWindowResponse>(request, Need.Logon, (s, r) =>
                r.EventWindows = _store.All<EventWindow>().Select(e => Map<EventWindowTransferObject>(e)).ToArray());

        public AttendanceAreaResponse GetAttendanceAreas(AttendanceAreaRequest request) =>
            Call<AttendanceAreaResponse>(request, Need.Logon, (s, r) =>
                r.AttendanceAreas = _store.All<AttendanceArea>().Select(a => Map<AttendanceAreaTransferObject>(a)).ToArray());

        public ChildRelationResponse GetChildRelation(ChildRelationRequest request) =>
            Call<ChildRelationResponse>(request, Need.Logon, (s, r) => r.ChildRelation = new ChildRelationTransferObject());

        public ChildrenResponse GetChildren(ChildrenRequest request)
        {
            // Children of a domain are its connections; of a connection, its top units; of a unit, its units.
            return Call<ChildrenResponse>(request, Need.Logon, (s, r) =>
            {
                var units = _store.All<Unit>();
                switch (request.ParentObject)
                {
                    case DomainTransferObject d:
                        r.Children = _store.All<Connection>().Where(c => (c.RaSystem ?? d.Id) == d.Id).Select(c => (TransferObject)Map<CentralUnitConnectionTransferObject>(c)).ToArray();
                        break;
                    case CentralUnitConnectionTransferObject c:
                        r.Children = units.Where(u => u.ConNumber == c.Id && (u.Parent ?? 0) == 0).Select(u => (TransferObject)UnitTo<UnitLiteTransferObject>(u)).ToArray();
                        break;
                    case CentralUnitTransferObject cu:
                        r.Children = units.Where(u => u.Parent == cu.Id).Select(u => (TransferObject)UnitTo<UnitLiteTransferObject>(u)).ToArray();
                        break;
                    case UnitLiteTransferObject ul:
                        r.Children = units.Where(u => u.Parent == ul.Id).Select(u => (TransferObject)UnitTo<UnitLiteTransferObject>(u)).ToArray();
                        break;
                    default:
                        r.Children = new TransferObject[0];
                        break;
                }
            });
        }

        public ReferencingObjectsResponse GetReferencingObjects(ReferencingObjectsRequest request)
        {
            // What refers to a drawing: the units mapped to it.
            return Call<ReferencingObjectsResponse>(request, Need.Logon, (s, r) =>
            {
                var drawingId = (request.TargetObject as DrawingTransferObject)?.Id ?? -1;
                List<int> unitIds;
                lock (_drawings)
                {
                    unitIds = _relations.Where(x => x.DrawingId == drawingId).Select(x => x.UnitId).ToList();
                }

                r.ReferencingObjects = _store.All<Unit>().Where(u => unitIds.Contains(u.Id)).Select(u => (TransferObject)UnitTo<UnitLiteTransferObject>(u)).ToArray();
            });
        }

        #endregion

        #region Events

        public DefaultResponse ForceRefreshAllStates(DefaultRequest request)
        {
            // Sends every unit's state again to the sessions subscribed to events (extra event 0 = status).
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                foreach (var u in _store.All<Unit>())
                {
                    var text = $"Unit={u.Id}¤State={u.State}";
                    Notify(x => x.EventsSubscribed, cb => cb.ExtraEventRaised(0, text));
                }
            });
        }

        public DefaultResponse SubscribeToEvents(DefaultRequest request) =>
            Call<DefaultResponse>(request, Need.Logon, (s, r) => s.EventsSubscribed = true);

        public DefaultResponse UnsubscribeToEvents(DefaultRequest request) =>
            Call<DefaultResponse>(request, Need.Logon, (s, r) => s.EventsSubscribed = false);

        public DefaultResponse SubscribeToAsynWorkEvents(DefaultRequest request) =>
            Call<DefaultResponse>(request, Need.Logon, (s, r) => s.AsyncWorkSubscribed = true);

        public DefaultResponse UnsubscribeToAsynWorkEvents(DefaultRequest request) =>
            Call<DefaultResponse>(request, Need.Logon, (s, r) => s.AsyncWorkSubscribed = false);

        #endregion

        #region Drawings

        public ItemResponse<DrawingTransferObject> GetDrawing(DrawingRequest request)
        {
            return Call<ItemResponse<DrawingTransferObject>>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    if (request.IsSingleDrawingRequest)
                    {
                        r.Item = _drawings.TryGetValue(request.DrawingId, out var d) ? d : throw new ArgumentException("No such drawing: " + request.DrawingId);
                        return;
                    }

                    IEnumerable<DrawingTransferObject> all = _drawings.Values.OrderBy(d => d.Id);
                    if (request.StartRow > 0)
                    {
                        all = all.Skip(request.StartRow);
                    }

                    if (request.PageSize > 0)
                    {
                        all = all.Take(request.PageSize);
                    }

                    r.Items = all.ToArray();
                }
            });
        }

        public ItemResponse<DrawingTransferObject> SetDrawing(DrawingRequest request)
        {
            return Call<ItemResponse<DrawingTransferObject>>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    var d = request.DrawingToSet;
                    switch (request.Action)
                    {
                        case RequestAction.Add:
                            d = d ?? throw new ArgumentException("No drawing given.");
                            d.Id = _drawings.Count == 0 ? 1 : _drawings.Keys.Max() + 1;
                            _drawings[d.Id] = d;
                            r.RowsAffected = 1;
                            r.Item = d;
                            break;
                        case RequestAction.Update:
                            d = d ?? throw new ArgumentException("No drawing given.");
                            if (!_drawings.ContainsKey(d.Id))
                            {
                                throw new ArgumentException("No such drawing: " + d.Id);
                            }

                            _drawings[d.Id] = d;
                            r.RowsAffected = 1;
                            r.Item = d;
                            break;
                        case RequestAction.Delete:
                            var id = d?.Id ?? request.DrawingId;
                            r.RowsAffected = _drawings.Remove(id) ? 1 : 0;
                            _relations.RemoveAll(x => x.DrawingId == id);
                            break;
                        default:
                            r.Item = _drawings.TryGetValue(request.DrawingId, out var found) ? found : null;
                            break;
                    }
                }
            });
        }

        public ItemResponse<DrawingTransferObject> SetShowInRControl(DrawingRequest request) => RControlNotLicensed<ItemResponse<DrawingTransferObject>>(request);

        public ItemResponse<DrawingTransferObject> GetAllRControlDrawings(DrawingRequest request) => RControlNotLicensed<ItemResponse<DrawingTransferObject>>(request);

        public ItemResponse<DrawingTransferObject> GetDrawingBackground(DrawingRequest request)
        {
            return Call<ItemResponse<DrawingTransferObject>>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    var d = _drawings.TryGetValue(request.DrawingId, out var found) ? found : throw new ArgumentException("No such drawing: " + request.DrawingId);
                    r.Item = new DrawingTransferObject { Id = d.Id, Name = d.Name, BackgroundImage = d.BackgroundImage };
                }
            });
        }

        public ItemResponse<DrawingItemIconTransferObject> GetDrawingItemBackground(DrawingItemIconRequest request)
        {
            return Call<ItemResponse<DrawingItemIconTransferObject>>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    r.Item = _icons.TryGetValue(request.QueryId, out var icon) ? icon : throw new ArgumentException("No such icon: " + request.QueryId);
                }
            });
        }

        public DefaultResponse ClearDrawingCache(DefaultRequest request) =>
            // Drawings are kept as sent; there is no rendered cache to clear.
            Call<DefaultResponse>(request, Need.Logon, (s, r) => { });

        public DefaultResponse GetAlarmSystemAccessLevelNames(DefaultRequest request) =>
            // No alarm system: no access level names.
            Call<DefaultResponse>(request, Need.Logon, (s, r) => r.Data = "");

        public DrawingItemResponse CreateDrawingItem(DrawingItemRequest request)
        {
            return Call<DrawingItemResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    if (!_drawings.ContainsKey(request.CurrentDrawingId))
                    {
                        throw new ArgumentException("No such drawing: " + request.CurrentDrawingId);
                    }
                }

                DrawingItemTransferObject item;
                if (request.DrawingTemplateObject != null)
                {
                    item = new DrawingLinkToDrawingTransferObject();
                }
                else if (request.UnitLiteTemplateObject != null)
                {
                    item = new DrawingDoorTransferObject();
                }
                else if (request.CameraTemplateObject != null)
                {
                    item = new DrawingCameraTransferObject();
                }
                else if (request.AlarmAreaTemplateObject != null)
                {
                    item = new DrawingAlarmAreaTransferObject();
                }
                else if (request.AlarmSectionTemplateObject != null)
                {
                    item = new DrawingAlarmSectionTransferObject();
                }
                else if (request.AttendanceAreaTemplateObject != null)
                {
                    item = new DrawingAttendanceAreaTransferObject();
                }
                else
                {
                    throw new ArgumentException("No template object given.");
                }

                r.NewDrawingItem = item;
            });
        }

        public DrawingItemIconResponse DrawingItemIconMessages(DrawingItemIconRequest request)
        {
            return Call<DrawingItemIconResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    switch (request.RequestType)
                    {
                        case DrawingItemIconRequest.DrawingItemIconRequestTypes.SetDrawingItemIcon:
                            var icon = request.IconToSet ?? throw new ArgumentException("No icon given.");
                            if (icon.Id == 0)
                            {
                                icon.Id = _icons.Count == 0 ? 1 : _icons.Keys.Max() + 1;
                            }

                            _icons[icon.Id] = icon;
                            r.Icon = icon;
                            break;
                        case DrawingItemIconRequest.DrawingItemIconRequestTypes.DeleteDrawingItemIcon:
                            _icons.Remove(request.IconToSet?.Id ?? request.QueryId);
                            break;
                        default:
                            r.Icons = _icons.Values.OrderBy(i => i.Id).ToArray();
                            break;
                    }
                }
            });
        }

        public DrawingUnitRelationResponse DrawingUnitRelations(DrawingUnitRelationRequest request)
        {
            return Call<DrawingUnitRelationResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    switch (request.RequestType)
                    {
                        case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.SetMappingBetweenDrawingAndUnit:
                            var rel = request.DrawingUnitRelationObjectToSet ?? throw new ArgumentException("No relation given.");
                            _relations.RemoveAll(x => x.DrawingId == rel.DrawingId && x.UnitId == rel.UnitId);
                            if (request.Action != RequestAction.Delete)
                            {
                                if (rel.Id == 0)
                                {
                                    rel.Id = _relations.Count == 0 ? 1 : _relations.Max(x => x.Id) + 1;
                                }

                                _relations.Add(rel);
                                r.DrawingUnitRelation = rel;
                            }

                            break;
                        case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.GetMappingBetweenDrawingAndUnit:
                            r.DrawingUnitRelation = _relations.FirstOrDefault(x => x.DrawingId == request.DrawingId && x.UnitId == request.UnitId);
                            break;
                        default:
                            r.DrawingUnitRelations = _relations.ToArray();
                            break;
                    }
                }
            });
        }

        public DrawingUnitRelationStatusResponse GetRelationStatus(DrawingUnitRelationStatusRequest request)
        {
            return Call<DrawingUnitRelationStatusResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    var rel = request.Relation;
                    r.Status = rel == null || !_relations.Any(x => x.DrawingId == rel.DrawingId && x.UnitId == rel.UnitId) ? RelationStatus.Unknown
                        : !_drawings.ContainsKey(rel.DrawingId) ? RelationStatus.DrawingMissing
                        : _store.Find<Unit>(rel.UnitId) == null ? RelationStatus.UnitMissing
                        : RelationStatus.Ok;
                }
            });
        }

        public StateWindowResponse GetAllStateWindows(StateWindowRequest request) =>
            Call<StateWindowResponse>(request, Need.Logon, (s, r) =>
                r.StateWindows = _store.All<StateWindow>().Select(w => Map<StateWindowTransferObject>(w)).ToArray());

        public StateWindowResponse UpgradeStateWindow(StateWindowRequest request)
        {
            // Makes a drawing from a state window (same name).
            return Call<StateWindowResponse>(request, Need.Logon, (s, r) =>
            {
                var window = _store.Find<StateWindow>(request.UpgradeStateWindowId) ?? throw new ArgumentException("No such state window: " + request.UpgradeStateWindowId);
                var d = Map<DrawingTransferObject>(window);
                lock (_drawings)
                {
                    d.Id = _drawings.Count == 0 ? 1 : _drawings.Keys.Max() + 1;
                    _drawings[d.Id] = d;
                }

                r.Drawing = d;
            });
        }

        public DefaultResponse PublishAllDrawings(PublishDrawingRequest request)
        {
            // Nothing to render: the work is done at once and reported to sessions following async work.
            return Call<DefaultResponse>(request, Need.Logon, (s, r) =>
                Notify(x => x.AsyncWorkSubscribed, cb => cb.ServerWorkInfoEventRaised(request.WorkId, 0, 0, 100, 0, 0, 0, "Drawings published")));
        }

        private TResponse RControlNotLicensed<TResponse>(DaldaLia.M5.RcardService.MessageBase.RequestBase request) where TResponse : DaldaLia.M5.RcardService.MessageBase.ResponseBase, new() =>
            Call<TResponse>(request, Need.Logon, (s, r) => throw new InvalidOperationException("RControl is not licensed on this server."));

        #endregion

        private static T UnitTo<T>(Unit u) where T : UnitLiteTransferObject, new()
        {
            var t = Map<T>(u);
            t.UnitId = u.Id;
            t.Position = u.Pos;
            t.CentralUnitConnectionId = u.ConNumber ?? 0;
            if (int.TryParse(u.Type, out var type) && Enum.IsDefined(typeof(UnitType), type))
            {
                t.Type = (UnitType)type;
            }

            if (t is UnitTransferObject full)
            {
                full.ParentUnitId = u.Parent ?? 0;
                full.State = u.State ?? 0;
                full.BusType = u.BusType ?? 0;
                full.Version = u.Version ?? 0;
                full.DomainId = u.RaSystem ?? 0;
                full.LastEvent = u.LastEvent;
            }

            return t;
        }

        // A transfer object with the same-named members of a row.
        private static T Map<T>(object row) where T : new()
        {
            var t = new T();
            DataStore.CopyMembers(row, t);
            return t;
        }
    }
}
