// Provider's system, unit, alarm, camera and event calls, then the logon variants on connections of their
// own, and last InitServerInfo (after GetServerInfo the server closes the connection).
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using M5ServerTypes.Types;
using SystemResources;

namespace Proxy.Example
{
    static partial class Program
    {
        /// <summary>
        /// Runs the calls in a fixed order on the provider that Main has logged on. Each call goes
        /// through Show, so a failing call prints its message and the next one still runs. The
        /// logon variants further down open their own providers, so their logoffs leave this
        /// connection alone. rcardSystem is the system those variants log on to.
        /// </summary>
        static void ProviderCalls(Provider provider, string url, string user, string password, string system)
        {
            var rcardSystem = new RcardSystemModel { SystemName = system };
            Show("GetServiceVersion", () => provider.GetServiceVersion());
            // This overload is given the endpoint as a RcardServiceModel built from the same url,
            // not the connection that is already open.
            Show("GetServiceVersion(service)", () => provider.GetServiceVersion(new RcardServiceModel(url)));
            // Only the endpoint addresses are printed. An empty answer prints nothing after the
            // arrow, because string.Join of no items gives an empty string.
            Show("FindRcardServicesOnNetwork", () => provider.FindRcardServicesOnNetwork().Select(s => s.EndPointAddress));
            Show("SetCacheData", () => { provider.SetCacheData("example", "42"); return "done"; });
            // Reads back the value SetCacheData stored under the same key, through the out
            // parameter.
            Show("GetCacheData", () => { provider.GetCacheData("example", out var v); return v; });
            Show("GetSecurityPermission(DoorControl)", () => Describe(provider.GetSecurityPermission(ApplicationFeature.DoorControl)));
            Show("GetSystemTime", () => provider.GetSystemTime());

            // System tree and units
            var domain = provider.GetAllDomains().First();
            Show("GetAllDomains", () => provider.GetAllDomains().Select(d => d.Id + " " + d.Name));
            // domain, connection and central are taken with First() outside Show. An empty list
            // there throws InvalidOperationException, which nothing in this method catches, so
            // Main ends with it. The Show lines call the server again, so each list is printed or
            // reports its own failure.
            var connection = provider.GetCentralUnitConnections(domain).First();
            Show("GetCentralUnitConnections", () => provider.GetCentralUnitConnections(domain).Select(c => c.Id + " " + c.Name));
            Show("GetCentralUnits(connection, 0)", () => provider.GetCentralUnits(connection.Id, 0).Select(c => c.Id + " " + c.Name));
            var central = provider.GetCentralUnits(connection.Id, 0).First();
            Show("GetCentralUnits(central)", () => provider.GetCentralUnits(central).Select(c => c.Id + " " + c.Name));
            Show("GetUnits(connection)", () => provider.GetUnits(connection).Select(u => u.Id + " " + u.Name));
            Show("GetUnits(central.Id)", () => provider.GetUnits(central.Id).Select(u => u.Id + " " + u.Name));
            // Unit 2 is the fixed id the later unit, camera and door calls also use.
            Show("GetUnit(2)", () => Describe(provider.GetUnit(2)));
            Show("GetAllUnits", () => provider.GetAllUnits().Select(u => u.Id + " " + u.Name + " state " + u.State));
            Show("GetUnitsThatSupportDrawings", () => provider.GetUnitsThatSupportDrawings().Select(u => u.Id + " " + u.Name));
            Show("GetTerminalBusUnits(1)", () => provider.GetTerminalBusUnits(central.Id).Select(u => u.Id + " " + u.Name + " " + u.UnitType));
            Show("GetTerminalBusUnit(2)", () => Describe(provider.GetTerminalBusUnit(2)));
            Show("GetOfflineUnits", () => provider.GetOfflineUnits(domain.Id).Select(o => o.Id + " " + o.Name + " @" + o.Address));
            Show("SetOfflineUnitData", () => { provider.SetOfflineUnitData(1, 7, new byte[] { 1, 2 }, 2, "stamp-1", "", 1, 2, 3); return "done"; });
            Show("GetOfflineUnitBinaryData", () => Describe(provider.GetOfflineUnitBinaryData(domain.Id, 1, true)));
            Show("GetSystemTreeConnections", () => provider.GetSystemTreeConnections().Select(c => c.Id + " " + c.Name + " system " + c.SystemId));
            // Only HasChildren is printed, not the relation object.
            Show("GetChildRelation(central)", () => provider.GetChildRelation(central, ChildRelationObjectTypes.All).HasChildren);
            // Describe is passed as a method group, so each child is printed through its
            // reflection: simple-typed properties only.
            Show("GetChildren(domain)", () => provider.GetChildren(domain, ChildRelationObjectTypes.All).Select(Describe));
            Show("GetChildren(central)", () => provider.GetChildren(central, ChildRelationObjectTypes.All).Select(Describe));
            Show("GetReferencingObjects(drawing 1)", () => provider.GetReferencingObjects(new DrawingModel { Id = 1 }, ReferencingObjectTypes.All).Select(Describe));

            // Alarms, attendance, event windows
            Show("GetUnitsInputsByAlarmArea(1, 0)", () => provider.GetUnitsInputsByAlarmArea(central.Id, 0).Select(a => a.Name + " (" + a.TypeName + ", area " + a.CompositeId.AlarmAreaId + ")"));
            Show("GetAllAlarmRefs", () => provider.GetAllAlarmRefs().Select(a => a.Id + " unit " + a.UnitId + " io " + a.UnitInputOutputNumber));
            Show("GetAlarmTextRefs", () => provider.GetAlarmTextRefs().Select(a => a.Name + ": " + a.ActionMessage));
            Show("GetIAlarmRefs", () => provider.GetIAlarmRefs().Select(a => a.PkNumber + " zone " + a.FkZone));
            Show("GetIAlarmTypes", () => provider.GetIAlarmTypes().Select(a => a.Number + " " + a.Name));
            Show("GetIAlarmInputTypes", () => provider.GetIAlarmInputTypes().Select(a => a.Number + " " + a.Name));
            Show("GetZones", () => provider.GetZones().Select(z => z.Id + " " + z.Name + " connection " + z.ConnectionId));
            Show("GetAttendanceAreas", () => provider.GetAttendanceAreas().Select(a => a.Id + " " + a.Name));
            Show("GetEventWindows", () => provider.GetEventWindows().Select(e => e.PkEventWindow + " " + e.EventWindowName));

            // Video
            Show("GetAllVideoSystems", () => provider.GetAllVideoSystems().Select(v => v.Id + " " + v.Name + " " + v.IpAddress + ":" + v.PortNumber));
            Show("GetVideoSystem(1)", () => provider.GetVideoSystem(1).Name);
            // GetVideoSystem(1) is called again inside the lambda, so a failure there is reported
            // under GetCameras.
            Show("GetCameras(video system 1)", () => provider.GetCameras(provider.GetVideoSystem(1)).Select(c => c.Id + " " + c.Name + " enabled " + c.IsEnabled));
            Show("GetCamera(2)", () => provider.GetCamera(2).URL);

            // Events: subscribe, then a command to a unit (RControl: refused where the server holds no RControl licence).
            provider.EventAdded += (s, e) => Console.WriteLine("  NewEvent: " + e.Message);
            provider.ExtraEventAdded += (s, e) => Console.WriteLine("  ExtraEvent " + e.EventType + ": " + e.EventArguments);
            provider.ZoneEventAdded += (s, e) => Console.WriteLine("  AlarmAreaRaised: zone " + e.ZoneNumber + " state " + e.AlarmAreaState);
            provider.AttendanceEventAdded += (s, e) => Console.WriteLine("  AttendanceEventRaised: area " + e.MoveZoneNumber + " count " + e.DwCount);
            provider.AlarmAdded += (s, e) => Console.WriteLine("  AlarmRaised: " + e.AlarmText);
            provider.ServerWorkInfoEvents += (s, e) => Console.WriteLine("  ServerWorkInfo: " + e.TextInfo);
            // The handlers are added before subscribing, so events that come right after the
            // subscription are printed. They are never removed.
            Show("SubscribeToEvents", () => { provider.SubscribeToEvents(); return "done"; });
            Show("SubscribeToAsynWorkEvents", () => { provider.SubscribeToAsynWorkEvents(); return "done"; });
            Show("ControlUnit(door 2 Unlock)", () => provider.ControlUnit(new DoorCommand(2, DoorControl.Unlock)));
            Show("ForceRefreshAllStates", () => { provider.ForceRefreshAllStates(); return "done"; });
            // Gives the events raised by ControlUnit and ForceRefreshAllStates half a second to be
            // printed before the subscriptions end.
            Thread.Sleep(500);
            // Unsubscribes in the reverse order of subscribing.
            Show("UnsubscribeToAsynWorkEvents", () => { provider.UnsubscribeToAsynWorkEvents(); return "done"; });
            Show("UnsubscribeToEvents", () => { provider.UnsubscribeToEvents(); return "done"; });

            // Logon variants, each on a connection of its own that its logoff ends.
            var other = NewProvider();
            // other is connected but not logged on. LogonSilently takes the session token of the
            // first provider's proxy instead of a user and password.
            other.Connect(url, null);
            Show("LogonSilently(session of the example)", () => { other.LogonSilently(provider.Proxy.SessionAccessToken, 1); return other.ConnectionDetails.UserName; });
            // Runs on the same connection as the silent logon. The printed user name shows whom
            // the connection holds afterwards.
            Show("DoubleLogon(viewer)", () => { other.DoubleLogon("viewer", "viewer"); return other.ConnectionDetails.UserName; });
            Show("Logoff", () => { other.Logoff(); return "done"; });

            var web = NewProvider();
            // ConnectUser replaces Connect here. LogonUser takes the system logon user and
            // password together with the web user's name and password.
            Show("ConnectUser + LogonUser(anna)", () =>
            {
                web.ConnectUser(url, null);
                web.LogonUser(rcardSystem, 1, user, password, "anna", "anna");
                return "user " + web.ConnectionDetails.PkUser;
            });
            Show("LogoffUser", () => { web.LogoffUser(); return "done"; });

            var ex = NewProvider();
            Show("ConnectUser + LogonUserEx(anna)", () =>
            {
                ex.ConnectUser(url, null);
                // Web user anna logs on with an empty password here. secStart comes back through
                // the out parameter and is printed.
                ex.LogonUserEx(rcardSystem, 1, user, password, "anna", "", out var secStart);
                return "user " + ex.ConnectionDetails.PkUser + ", start " + secStart;
            });
            Show("LogoffUser", () => { ex.LogoffUser(); return "done"; });

            // Last: the server closes this connection after GetServerInfo.
            Show("InitServerInfo", () => { provider.InitServerInfo(user, password); return ServerInfo.SystemName + ", rights to see users " + ServerInfo.CanSeeUsers; });
            // Called directly on the proxy and outside Show, so an exception from it is not caught
            // in this method.
            provider.Proxy.Disconnect();
        }

        /// <summary>
        /// Builds the same object graph as Main, with its own logger, factory and proxy. A
        /// connection opened or ended on it therefore leaves the first provider's connection
        /// untouched.
        /// </summary>
        static Provider NewProvider()
        {
            var logger = new Log4NetLogger();
            var factory = new ProxyFactory(logger);
            return new Provider(new DaldaLia.M5.RcardService.Proxy.Proxy(logger, factory), logger, factory, new ProxyDtoMapper());
        }

        /// <summary>
        /// Catches every exception so that one call can't stop the list. A result that is a string,
        /// or that is not enumerable, goes through Convert.ToString, so null prints as empty text.
        /// Any other IEnumerable is joined with "; ". For example, a Select yielding "1 A" and "2
        /// B" prints "1 A; 2 B". The string test must come first: a string is enumerable too, and
        /// "abc" would otherwise print as "a; b; c". Lazy Select results are enumerated inside the
        /// try, so failures during enumeration are caught as well.
        /// </summary>
        static void Show(string call, Func<object> run)
        {
            try
            {
                var result = run();
                var text = result is string || !(result is IEnumerable list) ? Convert.ToString(result) : string.Join("; ", list.Cast<object>());
                Console.WriteLine(call + " -> " + text);
            }
            catch (Exception ex)
            {
                Console.WriteLine(call + " failed: " + ex.Message);
            }
        }

        /// <summary>
        /// null gives "null". Otherwise it gives the type name and every property that takes no
        /// index and is primitive, string or enum. An object with Id 2 and Name Door gives
        /// "TypeName {Id=2, Name=Door}". DateTime, decimal and Nullable properties are not
        /// primitive, so they are left out.
        /// </summary>
        static string Describe(object o) =>
            o == null ? "null" : o.GetType().Name + " {" + string.Join(", ", o.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string) || p.PropertyType.IsEnum))
                .Select(p => p.Name + "=" + p.GetValue(o))) + "}";
    }
}
