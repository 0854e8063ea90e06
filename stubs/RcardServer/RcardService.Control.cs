// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Commands to units (ControlUnit) and the states they change, kept in memory: the door mode of each door,
// the alarm state of each zone (alarm area), the counters of each attendance area and whether an alarm
// section (input) is connected. No hardware is behind these states: a command on a known object changes
// its state here and the change is sent to the sessions subscribed to events (a NewEvent naming the command,
// then the state itself: extra event 0 for a door, AlarmAreaRaised for a zone, AttendanceEventRaised for an
// attendance area). The operator needs the feature's right (DoorControl, AlarmControl, Attendance, Video).
// The video systems and cameras are the rows of the Cameras table: a row without parent is a video system,
// a row with a parent is a camera of that system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using M5ServerTypes.Types;
using RaEntityFrameworkContext.Fenvatia.Models;
using SystemResources;
using SystemResources.Unit;

namespace RcardServer
{
    public partial class RcardService
    {
        private readonly object _controlLock = new object();
        private readonly Dictionary<int, DoorControl> _doorModes = new Dictionary<int, DoorControl>();
        private readonly Dictionary<int, int> _zoneStates = new Dictionary<int, int>();
        private readonly Dictionary<string, bool> _sectionsConnected = new Dictionary<string, bool>();
        private readonly Dictionary<int, AttendanceCounter> _attendance = new Dictionary<int, AttendanceCounter>();
        private readonly Dictionary<int, HashSet<int>> _attendanceCards = new Dictionary<int, HashSet<int>>();
        private int _eventId;

        private sealed class AttendanceCounter
        {
            public int Count;
            public int TotalIn;
            public bool Stopped;
            public bool StoppedAntiPassback;
            public DateTime ZeroTime = DateTime.Now;
        }

        // Runs one command on the stand-in's data and tells the subscribers; throws when it is refused.
        private void RunCommand(Session s, AbstractRaCliCommand command)
        {
            switch (command)
            {
                case null:
                    throw new ArgumentException("No command given.");
                case DoorCommand d:
                    DoorCommandOn(s, d.UnitId, d.CommandNumber);
                    break;
                case DoorCommandUser d:
                    DoorCommandOn(s, d.UnitId, d.CommandNumber);
                    break;
                case AlarmZoneCommand z:
                    ZoneCommand(s, z.Id, z.CommandNumber);
                    break;
                case AlarmSectionCommand a:
                    SectionCommand(s, a);
                    break;
                case AttendanceCommand a:
                    AttendanceCommandOn(s, a);
                    break;
                case CameraCommand c:
                    CameraCommandOn(s, c);
                    break;
                default:
                    throw new ArgumentException("Unknown command: " + command.GetType().Name);
            }
        }

        private static void RequireRight(Session s, ApplicationFeature feature)
        {
            if (s.Operator.Rights.TryGetValue(feature.ToString(), out var granted) && !granted)
            {
                throw new UnauthorizedAccessException("Operator " + s.Operator.Name + " may not use " + feature + ".");
            }
        }

        private void DoorCommandOn(Session s, int unitId, int commandNumber)
        {
            RequireRight(s, ApplicationFeature.DoorControl);
            var u = _store.Find<Unit>(unitId) ?? throw new ArgumentException("No such unit: " + unitId);
            if (u.Type == CentralUnitType)
            {
                throw new ArgumentException("Unit " + u.Name + " is not a door.");
            }

            if (!Enum.IsDefined(typeof(DoorControl), commandNumber))
            {
                throw new ArgumentException("Unknown door command: " + commandNumber);
            }

            var command = (DoorControl)commandNumber;
            lock (_controlLock)
            {
                if (command != DoorControl.OpenMomentarily)
                {
                    _doorModes[u.Id] = command;
                }
            }

            SendEvent(s, u.RaSystem ?? 0, u.Id, command + " " + u.Name);
            // Opened momentarily: unlocked once, then back to its mode (both in one send, so in this order).
            var open = command == DoorControl.OpenMomentarily ? UnitStatusText(u, true) : null;
            var text = UnitStatusText(u, false);
            Notify(x => x.EventsSubscribed, cb =>
            {
                if (open != null)
                {
                    cb.ExtraEventRaised(0, open);
                }

                cb.ExtraEventRaised(0, text);
            });
        }

        /// <summary>Status text of a unit (extra event 0): Unit, State and, for a door, its mode and whether it is unlocked.</summary>
        private string UnitStatusText(Unit u, bool openedNow)
        {
            var text = $"Unit={u.Id}¤State={u.State}";
            if (u.Type != CentralUnitType)
            {
                DoorControl mode;
                lock (_controlLock)
                {
                    mode = _doorModes.TryGetValue(u.Id, out var m) ? m : DoorControl.Normal;
                }

                text += $"¤Door={mode}¤Unlocked={(openedNow || mode == DoorControl.Unlock ? 1 : 0)}";
            }

            return text;
        }

        // The command number is the zone's new alarm state: 0=OFF, 1=TURNING_ON, 2=ON, 3=TURNING_OFF, 4=PART_ON, 5=PART_ON_TURNING_OFF.
        private void ZoneCommand(Session s, int zoneId, int commandNumber)
        {
            RequireRight(s, ApplicationFeature.AlarmControl);
            var zone = _store.Find<Zone>(zoneId) ?? throw new ArgumentException("No such alarm area: " + zoneId);
            if (commandNumber < 0 || commandNumber > 5)
            {
                throw new ArgumentException("Unknown alarm area command: " + commandNumber);
            }

            lock (_controlLock)
            {
                _zoneStates[zone.Id] = commandNumber;
            }

            SendEvent(s, zone.RaSystem ?? 0, zone.Owner ?? 0, "Alarm area " + zone.Name + " state " + commandNumber);
            Notify(x => x.EventsSubscribed, cb => cb.AlarmAreaRaised(zone.Id, commandNumber, 0, 0, 0, 0));
        }

        private void SectionCommand(Session s, AlarmSectionCommand a)
        {
            RequireRight(s, ApplicationFeature.AlarmControl);
            var input = _store.All<IAlarmRef>().FirstOrDefault(r => r.FkUnit == a.UnitId && r.UnitIONumber == a.IoId && (r.Type ?? 0) == (int)InputOutputType.Input)
                        ?? throw new ArgumentException("No alarm section on unit " + a.UnitId + " input " + a.IoId);
            var key = a.UnitId + "/" + a.IoId;
            var control = (AlarmSectionControl)a.CommandNumber;
            lock (_controlLock)
            {
                switch (control)
                {
                    case AlarmSectionControl.Connect:
                        _sectionsConnected[key] = true;
                        break;
                    case AlarmSectionControl.Disconnect:
                        _sectionsConnected[key] = false;
                        break;
                    case AlarmSectionControl.Reset:
                    case AlarmSectionControl.Sign:
                        // No alarm is ever raised on a section here, so there is none to reset or sign.
                        throw new InvalidOperationException("No alarm to " + control.ToString().ToLowerInvariant() + " on alarm section " + key + ".");
                    default:
                        throw new ArgumentException("Unknown alarm section command: " + a.CommandNumber);
                }
            }

            var unit = _store.Find<Unit>(a.UnitId);
            SendEvent(s, unit?.RaSystem ?? 0, a.UnitId, "Alarm section " + key + " " + control, input.UnitIONumber ?? 0);
        }

        private void AttendanceCommandOn(Session s, AttendanceCommand a)
        {
            RequireRight(s, ApplicationFeature.Attendance);
            var area = _store.Find<AttendanceArea>(a.Id) ?? throw new ArgumentException("No such attendance area: " + a.Id);
            AttendanceCounter c;
            lock (_controlLock)
            {
                if (!_attendance.TryGetValue(area.Id, out c))
                {
                    _attendance[area.Id] = c = new AttendanceCounter();
                    _attendanceCards[area.Id] = new HashSet<int>();
                }

                var cards = _attendanceCards[area.Id];
                switch (a.CommandNumber)
                {
                    case (int)AttendanceCommand.CommandType.AdjustCounter:
                        c.Count = a.LCount >= 0 ? a.LCount : throw new ArgumentException("No count given.");
                        break;
                    case (int)AttendanceCommand.CommandType.StopCounter:
                        c.Stopped = !c.Stopped;
                        break;
                    case (int)AttendanceCommand.CommandType.StopAntiPassback:
                        c.StoppedAntiPassback = !c.StoppedAntiPassback;
                        break;
                    case (int)AttendanceCommand.CommandType.ResetArea:
                        c.Count = 0;
                        cards.Clear();
                        c.ZeroTime = DateTime.Now;
                        break;
                    case (int)AttendanceCommand.CommandType.ResetCard:
                        if (!cards.Remove(a.PkCard) && _store.Find<Card>(a.PkCard) == null)
                        {
                            throw new ArgumentException("No such card: " + a.PkCard);
                        }

                        c.Count = Math.Max(0, c.Count - 1);
                        break;
                    default:
                        throw new ArgumentException("Unknown attendance command: " + a.CommandNumber);
                }
            }

            SendEvent(s, area.RaSystem ?? 0, area.FkOwner ?? 0, "Attendance area " + area.Name + " " + (AttendanceCommand.CommandType)a.CommandNumber);
            Notify(x => x.EventsSubscribed, cb => cb.AttendanceEventRaised(area.Id, c.Count > 0 ? 1 : 0, 0, 0, c.Stopped ? 1 : 0, c.StoppedAntiPassback ? 1 : 0,
                c.Count, c.TotalIn, c.ZeroTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        }

        private void CameraCommandOn(Session s, CameraCommand c)
        {
            RequireRight(s, ApplicationFeature.Video);
            var camera = _store.All<Camera>().FirstOrDefault(x => x.Id == c.CameraId && (x.FkParent ?? 0) != 0 && x.FkParent == c.VideoSystemId)
                         ?? throw new ArgumentException("No such camera: " + c.CameraId + " in video system " + c.VideoSystemId);
            switch ((CameraCommand.CommandType)c.CommandNumber)
            {
                case CameraCommand.CommandType.Activate:
                case CameraCommand.CommandType.InActivate:
                    // The row itself: Active is what GetCameras reports as IsEnabled.
                    _store.Find<Camera>(camera.Id).Active = c.CommandNumber == (int)CameraCommand.CommandType.Activate ? 1 : 0;
                    break;
                default:
                    throw new InvalidOperationException("No video monitor is connected to this server: the image cannot be shown or hidden.");
            }

            SendEvent(s, 0, 0, "Camera " + camera.Name + " " + (CameraCommand.CommandType)c.CommandNumber);
        }

        // The event log entry of a command, to the sessions subscribed to events.
        private void SendEvent(Session s, int domainId, int unitId, string what, int param1 = 0)
        {
            var id = System.Threading.Interlocked.Increment(ref _eventId);
            var message = s.Operator.Name + ": " + what;
            var now = DateTime.Now;
            Notify(x => x.EventsSubscribed, cb => cb.NewEvent(domainId, unitId, now, message, id, 0, 0, 0, param1, 0, 0, "", ""));
        }

        private IEnumerable<VideoSystemTransferObject> VideoSystems() =>
            _store.All<Camera>().Where(c => (c.FkParent ?? 0) == 0).Select(c => new VideoSystemTransferObject
            {
                Id = c.Id, Name = c.Name, Type = c.Type ?? 0, IpAddress = c.IPAddress, PortNumber = c.Port ?? 0, ConfigurationOptions = c.Options
            });

        private IEnumerable<CameraTransferObject> Cameras() =>
            _store.All<Camera>().Where(c => (c.FkParent ?? 0) != 0).Select(c =>
            {
                var t = Map<CameraTransferObject>(c);
                t.IsEnabled = c.Active != 0;
                t.VideoSystemId = c.FkParent ?? 0;
                return t;
            });

        // Alarm inputs of a unit (and the units under it), in one alarm area or all (0).
        private IEnumerable<AlarmSectionTransferObject> AlarmSections(int unitId, int alarmAreaId)
        {
            var units = _store.All<Unit>();
            var inSystem = new HashSet<int> { unitId };
            List<int> next;
            while ((next = units.Where(u => u.Parent.HasValue && inSystem.Contains(u.Parent.Value) && !inSystem.Contains(u.Id)).Select(u => u.Id).ToList()).Count > 0)
            {
                inSystem.UnionWith(next);
            }

            var inputTypes = _store.All<IAlarmInputType>();
            return _store.All<IAlarmRef>()
                .Where(r => (r.Type ?? 0) == (int)InputOutputType.Input && inSystem.Contains(r.FkUnit ?? 0) && (alarmAreaId == 0 || r.FkZone == alarmAreaId))
                .Select(r =>
                {
                    var u = units.First(x => x.Id == r.FkUnit);
                    return new AlarmSectionTransferObject
                    {
                        CompositeId = new AlarmSectionCompositeIdTransferObject { AlarmAreaId = r.FkZone ?? 0, InputOrOutput = InputOutputType.Input, UnitId = u.Id, UnitInputOutputNumber = r.UnitIONumber ?? 0 },
                        UnitId = u.Id,
                        Name = u.Name + " " + r.UnitIONumber,
                        TypeName = inputTypes.FirstOrDefault(t => t.Id == r.FkInOutType)?.Name,
                        AlarmAddress = r.AlarmAddress ?? 0,
                        InputPortNumber = r.UnitIONumber ?? 0,
                        CentralUnitConnectionId = u.ConNumber ?? 0,
                        UnitName = u.Name,
                        UnitPosition = u.Pos
                    };
                });
        }

        // Children of a system tree object, of the kinds asked for: a domain's connections; a connection's top
        // units; a unit's units, alarm areas (zones it owns) and attendance areas.
        private List<TransferObject> ChildrenOf(TransferObject parent, ChildRelationObjectTypes types)
        {
            var units = _store.All<Unit>();
            var result = new List<TransferObject>();
            bool Want(ChildRelationObjectTypes t) => types == ChildRelationObjectTypes.None || (types & t) != 0;
            TransferObject UnitNode(Unit u) => u.Type == CentralUnitType
                ? new CentralUnitTransferObject { Id = u.Id, Name = u.Name, Position = u.Pos }
                : (TransferObject)UnitTo<UnitLiteTransferObject>(u);
            bool WantUnit(Unit u) => Want(u.Type == CentralUnitType ? ChildRelationObjectTypes.CentralUnit : ChildRelationObjectTypes.Unit);

            int unitId;
            switch (parent)
            {
                case DomainTransferObject d:
                    if (Want(ChildRelationObjectTypes.CentralUnitConnection))
                    {
                        result.AddRange(_store.All<Connection>().Where(c => (c.RaSystem ?? d.Id) == d.Id).Select(c => Map<CentralUnitConnectionTransferObject>(c)));
                    }

                    return result;
                case CentralUnitConnectionTransferObject c:
                    result.AddRange(units.Where(u => u.ConNumber == c.Id && (u.Parent ?? 0) == 0 && WantUnit(u)).Select(UnitNode));
                    return result;
                case CentralUnitTransferObject cu:
                    unitId = cu.Id;
                    break;
                case UnitLiteTransferObject ul:
                    unitId = ul.Id;
                    break;
                default:
                    return result;
            }

            result.AddRange(units.Where(u => u.Parent == unitId && WantUnit(u)).Select(UnitNode));
            if (Want(ChildRelationObjectTypes.AlarmArea))
            {
                result.AddRange(_store.All<Zone>().Where(z => z.Owner == unitId).Select(z => new AlarmAreaTransferObject { Id = z.Id, Name = z.Name, CentralUnitConnectionId = z.FkConNr ?? 0, UnitId = unitId }));
            }

            if (Want(ChildRelationObjectTypes.AttendanceArea))
            {
                result.AddRange(_store.All<AttendanceArea>().Where(a => a.FkOwner == unitId).Select(AttendanceAreaTo));
            }

            return result;
        }

        private static AttendanceAreaTransferObject AttendanceAreaTo(AttendanceArea a) => new AttendanceAreaTransferObject
        {
            Id = a.Id, Name = a.Name, UnitId = a.FkOwner ?? 0, CentralUnitConnectionId = a.FkConNr ?? 0, ParentAttendanceAreaId = a.FkAttendanceArea ?? 0
        };
    }
}
