// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The system tree, unit, alarm, camera, event and drawing calls, each answered plainly from the in-memory
// rows (units, connections, systems, cameras, zones, alarm refs, attendance areas, offline units) or an
// in-memory drawing list. RControl (commands to units, RControl drawings) needs its licence, which this
// stand-in does not hold.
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
            // The video systems are the Cameras rows without parent (see RcardService.Control.cs).
            return Call<ItemResponse<VideoSystemTransferObject>>(request, Need.Logon, (s, r) =>
            {
                if (request.IsSingleVideoSystemRequest)
                {
                    r.Item = VideoSystems().FirstOrDefault(v => v.Id == request.VideoSystemId) ?? throw new ArgumentException("No such video system: " + request.VideoSystemId);
                    return;
                }

                r.Items = VideoSystems().ToArray();
            });
        }

        public ItemResponse<CameraTransferObject> GetCameras(CameraRequest request)
        {
            return Call<ItemResponse<CameraTransferObject>>(request, Need.Logon, (s, r) =>
            {
                var cameras = Cameras().ToList();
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
                    case UnitRequestType.UNITS_SUPPORTING_DRAWINGS:
                        // Doors go on drawings; central units do not.
                        r.Units = units.Where(u => u.Type != CentralUnitType).Select(UnitTo<UnitLiteTransferObject>).ToArray();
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
            // The alarm inputs (IAlarmRefs rows) of the unit and the units under it, in the area (0 = all areas).
            return Call<UnitInputResponse>(request, Need.Logon, (s, r) => r.AlarmSections = AlarmSections(request.QueryId, request.QueryIdTwo).ToArray());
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
            // The units on a unit's terminal bus are the units under it.
            return Call<TerminalBusUnitResponse>(request, Need.Logon, (s, r) =>
            {
                TerminalBusUnitTransferObject To(Unit u) => new TerminalBusUnitTransferObject
                {
                    Id = u.Id, Name = u.Name, FirmwareVersion = u.Version ?? 0,
                    UnitType = int.TryParse(u.Type, out var t) && Enum.IsDefined(typeof(UnitType), t) ? (UnitType)t : 0
                };
                if (request.RequestType == TerminalBusUnitRequest.TerminalBusUnitRequestTypes.TERMINAL_BUS_UNIT)
                {
                    r.TerminalBusUnit = To(_store.Find<Unit>(request.QueryId) ?? throw new ArgumentException("No such unit: " + request.QueryId));
                    return;
                }

                r.TerminalBusUnits = _store.All<Unit>().Where(u => u.Parent == request.QueryId).Select(To).ToArray();
            });
        }

        public OfflineUnitResponse GetOfflineUnits(OfflineUnitRequest request)
        {
            return Call<OfflineUnitResponse>(request, Need.Logon, (s, r) =>
                r.OfflineUnits = _store.All<OfflineUnit>().Where(o => (o.RaSystem ?? request.QueryId) == request.QueryId).Select(o =>
                {
                    var t = Map<OfflineUnitTransferObject>(o);
                    t.Address = o.Address?.ToString();
                    t.Type = int.TryParse(o.Type, out var type) && Enum.IsDefined(typeof(UnitType), type) ? (UnitType)type : UnitType.AcUni;
                    t.DomainId = o.RaSystem?.ToString();
                    t.Position = o.Pos;
                    t.SyncStatus = o.UnitSyncStatus ?? 0;
                    t.SyncTime = o.UnitSyncTime;
                    return t;
                }).ToArray());
        }

        public OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(OfflineUnitBinaryDataRequest request)
        {
            return Call<OfflineUnitBinaryDataResponse>(request, Need.Logon, (s, r) =>
            {
                var unit = _store.Find<OfflineUnit>(request.OfflineUnitId);
                if (unit == null || (unit.RaSystem ?? request.DomainId) != request.DomainId)
                {
                    throw new ArgumentException("No such offline unit: " + request.OfflineUnitId);
                }

                // Nothing to deploy: this stand-in holds no configuration for offline units. The stamp is the last synchronisation's.
                r.SyncStamp = unit.UnitSyncTime;
                r.IsDeviceConfigValid = false;
                r.ErrorCode = 0;
            });
        }

        public OfflineUnitBinaryLogDataResponse SetOfflineUnitBinaryLogData(OfflineUnitBinaryLogDataRequest request)
        {
            return Call<OfflineUnitBinaryLogDataResponse>(request, Need.Logon, (s, r) =>
            {
                var unit = _store.Find<OfflineUnit>(request.OfflineUnitId) ?? throw new ArgumentException("No such offline unit: " + request.OfflineUnitId);
                if (unit.Address.HasValue && unit.Address != request.OfflineUnitAddress)
                {
                    throw new ArgumentException("Offline unit " + unit.Id + " has address " + unit.Address + ", not " + request.OfflineUnitAddress);
                }

                // The unit's log was read: its synchronisation stamp and time are kept.
                unit.UnitSyncTime = request.SyncStamp;
                unit.LastEventTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            });
        }

        public DefaultResponse ControlUnit(ControlUnitRequest request) => RControlNotLicensed<DefaultResponse>(request);

        public AlarmRefResponse GetAllAlarmRefs(DefaultRequest request) =>
            Call<AlarmRefResponse>(request, Need.Logon, (s, r) => r.AlarmRefs = _store.All<IAlarmRef>().Select(a => new AlarmRefTransferObject
            {
                Id = a.Id, Type = (InputOutputType)(a.Type ?? 0), UnitId = a.FkUnit ?? 0, AlarmAreaId = a.FkZone ?? 0,
                UnitInputOutputNumber = a.UnitIONumber ?? 0, UnitInputOutputNumberTypeId = a.FkInOutType ?? 0, AlarmAddress = a.AlarmAddress ?? 0
            }).ToArray());

        public AlarmTextResponse GetAllAlarmTextRefs(DefaultRequest request) =>
            Call<AlarmTextResponse>(request, Need.Logon, (s, r) => r.AlarmTextRefs = _store.All<AlarmActionTextRef>().Select(a =>
            {
                var t = Map<AlarmTextTransferObject>(a);
                var text = _store.Find<AlarmActionText>(a.FkAlarmActionText);
                t.PkAlarmActionTextRef = a.Id;
                t.FkSource = a.FkSource ?? 0;
                t.Type = a.Type ?? 0;
                t.FkConnection = a.FkConnection ?? 0;
                t.FkZone = a.FkZone ?? 0;
                t.FkUnit = a.FkUnit ?? 0;
                t.UnitIONumber = a.UnitIONumber ?? 0;
                t.Name = text?.Name;
                t.ActionMessage = text?.ActionMessage;
                return t;
            }).ToArray());

        public IAlarmRefsResponse GetAllIAlarmRefs(DefaultRequest request) =>
            Call<IAlarmRefsResponse>(request, Need.Logon, (s, r) => r.IAlarmRefs = _store.All<IAlarmRef>().Select(a => new IAlarmRefsTransferObject
            {
                PkNumber = a.Id, Type = a.Type ?? 0, FkZone = a.FkZone ?? 0, FkUnit = a.FkUnit ?? 0, UnitIONumber = a.UnitIONumber ?? 0,
                FkInOutType = a.FkInOutType ?? 0, AlarmAddress = a.AlarmAddress ?? 0, Options = a.Options
            }).ToArray());

        public IAlarmTypesResponse GetAllIAlarmTypes(DefaultRequest request) =>
            Call<IAlarmTypesResponse>(request, Need.Logon, (s, r) => r.IAlarmTypes = _store.All<IAlarmType>().Select(a => new IAlarmTypesTransferObject
            {
                Number = a.Id, Name = a.Name, FkConnection = a.FkConnection ?? 0, Type = a.Type ?? 0, RaSystem = a.RaSystem ?? 0, WavData = a.WavData
            }).ToArray());

        public IAlarmInputTypesResponse GetAllIAlarmInputTypes(DefaultRequest request) =>
            Call<IAlarmInputTypesResponse>(request, Need.Logon, (s, r) => r.IAlarmInputTypes = _store.All<IAlarmInputType>().Select(a => new IAlarmInputTypesTransferObject
            {
                Number = a.Id, Name = a.Name, FkConnection = a.FkConnection ?? 0, Type = a.Type ?? 0, Options = a.Options, IAlarmTypeON = a.IAlarmTypeON ?? 0,
                IAlarmTypeOFF = a.IAlarmTypeOFF ?? 0, RaSystem = a.RaSystem ?? 0, FkResistorLevel = a.FkResistorLevel ?? 0
            }).ToArray());

        public ZoneResponse GetZones(DefaultRequest request) =>
            Call<ZoneResponse>(request, Need.Logon, (s, r) => r.Zones = _store.All<Zone>().Select(z =>
            {
                var t = Map<ZoneTransferObject>(z);
                t.Type = z.Type ?? 0;
                t.ConnectionId = z.FkConNr ?? 0;
                t.RaSystem = z.RaSystem ?? 0;
                return t;
            }).ToArray());

        public SystemTreeConnectionResponse GetSystemTreeConnections(DefaultRequest request) =>
            Call<SystemTreeConnectionResponse>(request, Need.Logon, (s, r) =>
                r.SystemTreeConnections = _store.All<Connection>().Select(c =>
                {
                    var t = Map<SystemTreeConnectionTransferObject>(c);
                    t.Type = c.Type ?? 0;
                    t.SystemId = c.RaSystem ?? 0;
                    return t;
                }).ToArray());

        public DomainResponse GetDomains(DomainRequest request) =>
            Call<DomainResponse>(request, Need.Logon, (s, r) =>
                r.Domains = _store.All<RaSystem>().Select(d => new DomainTransferObject { Id = d.Id, Name = d.Name }).ToArray());

        public EventWindowResponse GetEventWindows(DefaultRequest request) =>
            Call<EventWindowResponse>(request, Need.Logon, (s, r) =>
                r.EventWindows = _store.All<EventWindow>().Select(e =>
                {
                    var t = Map<EventWindowTransferObject>(e);
                    t.PkEventWindow = e.Id;
                    t.EventWindowType = e.EventWindowType ?? 0;
                    t.Behavior = e.Behavior ?? 0;
                    t.AndOr = e.AndOr ?? 0;
                    return t;
                }).ToArray());

        public AttendanceAreaResponse GetAttendanceAreas(AttendanceAreaRequest request) =>
            Call<AttendanceAreaResponse>(request, Need.Logon, (s, r) =>
                r.AttendanceAreas = _store.All<AttendanceArea>().Select(AttendanceAreaTo).ToArray());

        public ChildRelationResponse GetChildRelation(ChildRelationRequest request) =>
            Call<ChildRelationResponse>(request, Need.Logon, (s, r) =>
                r.ChildRelation = new ChildRelationTransferObject { HasChildren = ChildrenOf(request.TransferObject, request.QueryTypes).Count > 0 });

        public ChildrenResponse GetChildren(ChildrenRequest request)
        {
            // The children of the kinds asked for (see ChildrenOf in RcardService.Control.cs).
            return Call<ChildrenResponse>(request, Need.Logon, (s, r) => r.Children = ChildrenOf(request.ParentObject, request.QueryTypes).ToArray());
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
                // One send per session, the states one after another (concurrent sends on one channel get lost).
                var texts = _store.All<Unit>().Select(u => $"Unit={u.Id}¤State={u.State}").ToList();
                Notify(x => x.EventsSubscribed, cb => texts.ForEach(text => cb.ExtraEventRaised(0, text)));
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
                        if (request.ReturnCopyOfDrawing)
                        {
                            // A new, unsaved drawing with the same contents (no ids: saving it makes new rows).
                            r.Item = CopyOf(d);
                            r.Item.Id = 0;
                            r.Item.ChangedTimeStamp = null;
                            foreach (var item in r.Item.Items ?? new DrawingItemTransferObject[0])
                            {
                                item.Id = 0;
                                item.DrawingId = 0;
                            }
                        }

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

                    r.Items = request.DontLoadImages ? all.Select(d => { var c = CopyOf(d); c.BackgroundImage = null; return c; }).ToArray() : all.ToArray();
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
                            Stamp(d);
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

                            Stamp(d);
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
            // The names of the alarm systems on that connection number, one a line ("" when none).
            Call<DefaultResponse>(request, Need.Logon, (s, r) =>
            {
                var con = int.TryParse(Param<string>(request, "conNumber"), out var n) ? n : -1;
                r.Data = string.Join(Environment.NewLine, _store.All<IAlarmSystem>().Where(a => a.FkCon == con).OrderBy(a => a.Id).Select(a => a.Name));
            });

        public DrawingItemResponse CreateDrawingItem(DrawingItemRequest request)
        {
            return Call<DrawingItemResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_drawings)
                {
                    // 0: a new drawing not saved yet.
                    if (request.CurrentDrawingId != 0 && !_drawings.ContainsKey(request.CurrentDrawingId))
                    {
                        throw new ArgumentException("No such drawing: " + request.CurrentDrawingId);
                    }
                }

                DrawingItemTransferObject item;
                if (request.DrawingTemplateObject != null)
                {
                    item = new DrawingLinkToDrawingTransferObject { ReferencedDrawing = request.DrawingTemplateObject, Name = request.DrawingTemplateObject.Name };
                }
                else if (request.UnitLiteTemplateObject != null)
                {
                    item = new DrawingDoorTransferObject { Unit = request.UnitLiteTemplateObject, Name = request.UnitLiteTemplateObject.Name };
                }
                else if (request.CameraTemplateObject != null)
                {
                    item = new DrawingCameraTransferObject { Camera = request.CameraTemplateObject, Name = request.CameraTemplateObject.Name };
                }
                else if (request.AlarmAreaTemplateObject != null)
                {
                    item = new DrawingAlarmAreaTransferObject { AlarmArea = request.AlarmAreaTemplateObject, Name = request.AlarmAreaTemplateObject.Name };
                }
                else if (request.AlarmSectionTemplateObject != null)
                {
                    item = new DrawingAlarmSectionTransferObject { AlarmSection = request.AlarmSectionTemplateObject, Name = request.AlarmSectionTemplateObject.Name };
                }
                else if (request.AttendanceAreaTemplateObject != null)
                {
                    item = new DrawingAttendanceAreaTransferObject { AttendanceArea = request.AttendanceAreaTemplateObject, Name = request.AttendanceAreaTemplateObject.Name };
                }
                else
                {
                    throw new ArgumentException("No template object given.");
                }

                // A new unsaved item on that drawing, showing its template object under the object's name.
                item.DrawingId = request.CurrentDrawingId;
                // Every setting of the new item starts at its default (off, full icon size).
                foreach (var prop in item.GetType().GetProperties().Where(x => x.CanWrite && x.PropertyType.Name.EndsWith("PropertyTransferObject") && x.GetValue(item) == null))
                {
                    prop.SetValue(item, prop.PropertyType == typeof(DrawingItemIconSizePropertyTransferObject)
                        ? new DrawingItemIconSizePropertyTransferObject { IconSizeInPercent = 100 } : Activator.CreateInstance(prop.PropertyType));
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

                            icon.ChangedTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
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
                d.BackgroundImage = window.Field1;
                d.Items = new DrawingItemTransferObject[0];
                lock (_drawings)
                {
                    d.Id = _drawings.Count == 0 ? 1 : _drawings.Keys.Max() + 1;
                    Stamp(d);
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

        // A new change stamp for a saved drawing; its new items get ids and the drawing's id.
        private void Stamp(DrawingTransferObject d)
        {
            d.ChangedTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            var next = _drawings.Values.Where(x => x.Items != null).SelectMany(x => x.Items).Select(i => i.Id).DefaultIfEmpty(0).Max() + 1;
            foreach (var item in d.Items ?? new DrawingItemTransferObject[0])
            {
                item.Id = item.Id == 0 ? next++ : item.Id;
                item.DrawingId = d.Id;
                item.ChangedTimeStamp = d.ChangedTimeStamp;
            }
        }

        // A deep copy of a drawing (through the data contract), so a changed copy leaves the kept one alone.
        private static DrawingTransferObject CopyOf(DrawingTransferObject d)
        {
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(DrawingTransferObject));
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, d);
                stream.Position = 0;
                return (DrawingTransferObject)serializer.ReadObject(stream);
            }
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
