// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The video systems and cameras, the alarm sections (inputs) of units and the children of the system tree,
// from the in-memory rows.
// The video systems and cameras are the rows of the Cameras table: a row without parent is a video system,
// a row with a parent is a camera of that system.
using System.Collections.Generic;
using System.Linq;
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
