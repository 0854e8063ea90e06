// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The service object: one instance serves every connection. This file holds the call plumbing (every
// answer carries the request id back, a failure answers its message), the session calls and the
// callbacks; the data, web and system calls are in the other RcardService.*.cs files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using RaEntityFrameworkContext.Fenvatia.Models;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace RcardServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        IncludeExceptionDetailInFaults = true, UseSynchronizationContext = false)]
    public partial class RcardService : IRcardService
    {
        private readonly DataStore _store;
        private readonly Seed _seed;
        private readonly Sessions _sessions = new Sessions();
        private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
        private readonly DateTime _started = DateTime.Now;

        // A web app's request makes its calls at most about a second apart and then leaves its connection for its
        // finalizer to close; other clients ping every 10 s. A connection idle longer than this is ended.
        private static readonly TimeSpan WebAppIdle = TimeSpan.FromSeconds(2);
        private static readonly TimeSpan ClientIdle = TimeSpan.FromSeconds(15);

        // Open connections (Mono host channel or the callback channel itself).
        private readonly Dictionary<object, OpenConnection> _connections = new Dictionary<object, OpenConnection>();
        private Timer _ticker;
        private Timer _idleCheck;

        public RcardService(DataStore store, Seed seed)
        {
            _store = store;
            _seed = seed;
        }

        public DataStore Store => _store;

        public Sessions Sessions => _sessions;

        /// <summary>The version of the contract assembly (the one the client compares with its own).</summary>
        public static Version ContractVersion => typeof(IRcardService).Assembly.GetName().Version;

        /// <summary>Starts the one-way SystemTimeTick to every open connection (keeps idle Mono clients alive).</summary>
        public void StartTicks(TimeSpan every)
        {
            _ticker = new Timer(_ => Tick(), null, every, every);
            _idleCheck = new Timer(_ => CloseIdle(), null, 500, 500);
        }

        public void StopTicks()
        {
            _ticker?.Dispose();
            _idleCheck?.Dispose();
        }

        // Ends the connections on which no call has come for their client's idle time.
        private void CloseIdle()
        {
            KeyValuePair<object, OpenConnection>[] idle;
            lock (_connections)
            {
                idle = _connections.Where(c => c.Value.Calls == 0 &&
                    DateTime.UtcNow - c.Value.LastCall > (c.Value.WebApp ? WebAppIdle : ClientIdle)).ToArray();
            }

            foreach (var c in idle)
            {
                ConnectionCloser.CloseIdle(c.Key, c.Value.Callback);
                Forget(c.Key);
            }
        }

        private void Tick()
        {
            KeyValuePair<object, IRcardServiceCallback>[] open;
            lock (_connections)
            {
                open = _connections.Select(c => new KeyValuePair<object, IRcardServiceCallback>(c.Key, c.Value.Callback)).ToArray();
            }

            foreach (var c in open)
            {
                var state = (c.Value as ICommunicationObject)?.State ?? CommunicationState.Opened;
                if (state != CommunicationState.Opened || ConnectionCloser.IsClosing(c.Key))
                {
                    Forget(c.Key);
                    continue;
                }

                try
                {
                    lock (c.Value)
                    {
                        c.Value.SystemTimeTick(DateTime.Now);
                    }
                }
                catch (Exception)
                {
                    Forget(c.Key);
                }
            }
        }

        private void Forget(object connection)
        {
            lock (_connections)
            {
                _connections.Remove(connection);
            }
        }

        // Sends a callback to each session that passes the filter (one-way; a dead channel is skipped).
        private void Notify(Func<Session, bool> filter, Action<IRcardServiceCallback> send)
        {
            foreach (var s in _sessions.All.Where(filter).ToList())
            {
                var cb = s.Callback;
                if (cb == null || ((cb as ICommunicationObject)?.State ?? CommunicationState.Opened) != CommunicationState.Opened)
                {
                    continue;
                }

                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        // One send at a time per channel: concurrent one-way sends on one Mono channel get lost.
                        lock (cb)
                        {
                            send(cb);
                        }
                    }
                    catch (Exception)
                    {
                        // The client went away; its session may come back on a new connection.
                    }
                });
            }
        }

        // Notes the connection of the current call (for ticks and idle time) as in a call; null off a connection.
        private OpenConnection TrackConnection(RequestBase request)
        {
            try
            {
                var ctx = OperationContext.Current;
                if (ctx == null)
                {
                    return null;
                }

                var cb = ctx.GetCallbackChannel<IRcardServiceCallback>();
                var key = ConnectionCloser.CurrentTransportChannel() ?? (object)cb;
                lock (_connections)
                {
                    if (!_connections.TryGetValue(key, out var c))
                    {
                        _connections[key] = c = new OpenConnection { Callback = cb };
                    }

                    c.WebApp = IsWebApp(request?.ApplicationId ?? M5Application.Unknown);
                    c.Calls++;
                    c.Total++;
                    return c;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // The number of calls made so far on the current call's connection (0 off a connection).
        private int CallsOnThisConnection()
        {
            var key = ConnectionCloser.CurrentTransportChannel();
            lock (_connections)
            {
                return key != null && _connections.TryGetValue(key, out var c) ? c.Total : 0;
            }
        }

        // Ends the current call on its connection: its idle time starts now.
        private void CallDone(OpenConnection c)
        {
            lock (_connections)
            {
                c.Calls--;
                c.LastCall = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Runs one call: the answer carries the request id; "logon" = the token must name a logged-on session,
        /// "known" = it must name a session; a failure answers its message and exception type.
        /// </summary>
        private TResponse Call<TResponse>(RequestBase request, Need need, Action<Session, TResponse> body)
            where TResponse : ResponseBase, new()
        {
            var response = new TResponse { CorrelationId = request?.RequestId };
            var connection = TrackConnection(request);
            var cb = connection?.Callback;
            try
            {
                Session session = null;
                if (need == Need.Logon)
                {
                    session = _sessions.Require(request?.AccessToken);
                }
                else if (need == Need.Known)
                {
                    session = _sessions.Find(request?.AccessToken) ?? throw new SessionException("Unknown or ended session: login required.");
                }
                else
                {
                    session = _sessions.Find(request?.AccessToken);
                }

                if (session != null && cb != null)
                {
                    session.Callback = cb;
                }

                body(session, response);
                response.MessageResponse = MessageResponseType.Success;
            }
            catch (Exception ex)
            {
                var e = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                response.MessageResponse = MessageResponseType.Failure;
                response.Message = e.Message;
                response.ExceptionType = e.GetType().FullName;
            }
            finally
            {
                if (connection != null)
                {
                    CallDone(connection);
                }
            }

            return response;
        }

        private enum Need
        {
            None,
            Known,
            Logon
        }

        private sealed class OpenConnection
        {
            public IRcardServiceCallback Callback;
            public bool WebApp;
            public int Calls;
            public int Total;
            public DateTime LastCall = DateTime.UtcNow;
        }

        #region Session

        public TokenResponse GetToken(TokenRequest request)
        {
            return Call<TokenResponse>(request, Need.None, (_, r) =>
            {
                var s = TokenSession(request, r);
                s.Callback = OperationContext.Current?.GetCallbackChannel<IRcardServiceCallback>() ?? s.Callback;
            });
        }

        // A known token resumes its session, another starts a new one; the answer carries the session's token.
        private Session TokenSession(TokenRequest request, TokenResponse r)
        {
            var s = _sessions.GetOrCreate(request.AccessToken, out var resumed);
            if (!resumed)
            {
                s.ApplicationId = request.ApplicationId;
            }

            r.AccessToken = s.Token;
            r.ApplicationId = s.ApplicationId;
            r.Language = s.Language;
            return s;
        }

        public TokenResponse GetUserToken(TokenRequest request)
        {
            return Call<TokenResponse>(request, Need.None, (_, r) =>
            {
                var s = TokenSession(request, r);
                r.PkUser = s.PkUser;
                r.WebPolicy = "";
                r.ClientSecret = request.ClientSecret;
                r.ClientInfo = request.ClientInfo;
            });
        }

        public DefaultResponse Ping(DefaultRequest request)
        {
            return Call<DefaultResponse>(request, Need.Known, (s, r) => r.Data = DateTime.Now);
        }

        public ServiceVersionResponse GetServiceVersion(ServiceVersionRequest request)
        {
            var response = Call<ServiceVersionResponse>(request, Need.None, (s, r) => r.ServiceVersion = ContractVersion);

            // As the first call of a connection it comes on the client's temporary channel, which it then closes.
            if (CallsOnThisConnection() == 1)
            {
                ConnectionCloser.CloseAfterReply();
            }

            return response;
        }

        public RcardSystemResponse GetRcardSystems(DefaultRequest request)
        {
            var response = Call<RcardSystemResponse>(request, Need.None, (s, r) =>
                r.RCardSystems = new[] { new RcardSystemTransferObject { SystemName = _seed.SystemName, ChangedTimeStamp = _started.ToString("yyyyMMddHHmmss") } });

            // The client asks for the systems only on a temporary channel of its own, which it closes right after.
            ConnectionCloser.CloseAfterReply();
            return response;
        }

        public LogonResponse Logon(LogonRequest request)
        {
            var response = Call<LogonResponse>(request, Need.Known, (s, r) =>
            {
                if (request.IsReusingExistingLogon)
                {
                    var existing = _sessions.Find(request.GuidOfExistingSession);
                    if (existing?.Operator == null)
                    {
                        throw new SessionException("The existing session is not logged on: login required.");
                    }

                    s.Operator = existing.Operator;
                }
                else
                {
                    CheckSystem(request.RcardSystem);
                    s.Operator = CheckOperator(request.UserName, request.Password);
                }

                s.Language = request.Language;
                r.UserName = s.Operator.Name;
                r.SystemName = _seed.SystemName;
                SessionsChanged();
            });

            // A refused logon is the last call of its connection (the web app then only disconnects).
            if (response.MessageResponse == MessageResponseType.Failure)
            {
                ConnectionCloser.CloseAfterReply();
            }

            return response;
        }

        public LogonResponse LogonUser(LogonRequest request)
        {
            return Call<LogonResponse>(request, Need.Known, (s, r) =>
            {
                CheckSystem(request.RcardSystem);
                var op = CheckOperator(request.UserName, request.Password);
                var user = _store.All<User>().FirstOrDefault(u => !string.IsNullOrEmpty(u.Web) &&
                    string.Equals(u.Web, request.WebUser, StringComparison.OrdinalIgnoreCase) && u.WebPassword == request.WebPass);
                if (user == null)
                {
                    throw new ApplicationException("Wrong web user name or password.");
                }

                s.Operator = op;
                s.PkUser = user.Id;
                s.Language = request.Language;
                r.UserName = op.Name;
                r.SystemName = _seed.SystemName;
                r.PkUser = user.Id;
            });
        }

        public LogonResponse LogonUserEx(LogonRequest request)
        {
            return Call<LogonResponse>(request, Need.Known, (s, r) =>
            {
                CheckSystem(request.RcardSystem);
                var op = CheckOperator(request.UserName, request.Password);
                var user = _store.All<User>().FirstOrDefault(u => !string.IsNullOrEmpty(u.Web) &&
                    string.Equals(u.Web, request.WebUser, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    throw new ApplicationException("Unknown web user.");
                }

                // The session continues under a token of its own (SecPass), started by SecStart.
                s.Operator = op;
                s.PkUser = user.Id;
                s.Language = request.Language;
                var next = _sessions.GetOrCreate(null, out _);
                next.Operator = op;
                next.PkUser = user.Id;
                next.ApplicationId = s.ApplicationId;
                next.Language = s.Language;
                r.UserName = op.Name;
                r.SystemName = _seed.SystemName;
                r.PkUser = user.Id;
                r.WebPolicy = "";
                r.PasswordExpired = 0;
                r.SecStart = Guid.NewGuid().ToString("N");
                r.SecPass = next.Token;
            });
        }

        public LogonResponse DoubleLogon(LogonRequest request)
        {
            // A second operator confirms the logged-on one: both must be valid, the session stays the first's.
            return Call<LogonResponse>(request, Need.Logon, (s, r) =>
            {
                var second = CheckOperator(request.UserName, request.Password);
                if (second == s.Operator)
                {
                    throw new ApplicationException("The second logon must be another operator.");
                }

                r.UserName = second.Name;
                r.SystemName = _seed.SystemName;
            });
        }

        public DefaultResponse Logoff(LogoffRequest request)
        {
            var response = Call<DefaultResponse>(request, Need.Known, (s, r) =>
            {
                _sessions.End(s);
                SessionsChanged();
            });
            ConnectionCloser.CloseAfterReply();
            return response;
        }

        public DefaultResponse LogoffUser(LogoffRequest request)
        {
            var response = Call<DefaultResponse>(request, Need.Known, (s, r) => _sessions.End(s));
            ConnectionCloser.CloseAfterReply();
            return response;
        }

        public CacheResponse GetCacheData(CacheRequest request)
        {
            return Call<CacheResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_cache)
                {
                    r.CacheValue = _cache.TryGetValue(s.Operator.Name + "/" + request.CacheKey, out var v) ? v : "";
                }
            });
        }

        public CacheResponse SetCacheData(CacheRequest request)
        {
            return Call<CacheResponse>(request, Need.Logon, (s, r) =>
            {
                lock (_cache)
                {
                    _cache[s.Operator.Name + "/" + request.CacheKey] = request.CacheValue;
                }

                r.CacheValue = request.CacheValue;
            });
        }

        public SecurityPermissionResponse GetSecurityPermission(SecurityPermissionRequest request)
        {
            return Call<SecurityPermissionResponse>(request, Need.Logon, (s, r) =>
            {
                var granted = !s.Operator.Rights.TryGetValue(request.Feature.ToString(), out var g) || g;
                r.Permission = new SecurityPermissionTransferObject
                {
                    Feature = request.Feature,
                    Read = granted,
                    Write = granted,
                    Add = granted,
                    Delete = granted
                };
            });
        }

        public ServerInfoResponse GetServerInfo(DefaultRequest request)
        {
            var response = Call<ServerInfoResponse>(request, Need.Logon, (s, r) =>
            {
                bool Right(string name) => !s.Operator.Rights.TryGetValue(name, out var g) || g;
                var parts = new List<string>
                {
                    // No licence is held by this stand-in: both licences answer "not licensed".
                    "RControlLic=0",
                    "ID06Lic=0",
                    "RaServerVer=" + ContractVersion,
                    "RaServerLocation=" + Environment.MachineName,
                    "AutoLogoutTime=" + _seed.AutoLogoutTime,
                    "Database=" + _seed.DatabaseVersion,
                    "CanSeeEvents=" + Right("CanSeeEvents"),
                    "CanSeeAlarms=" + Right("CanSeeAlarms"),
                    "CanSeeSystem=" + Right("CanSeeSystem"),
                    // Using RControl needs its licence.
                    "CanUseRControl=False",
                    "CanSeeUsers=" + Right("CanSeeUsers"),
                    "CanSeeMessages=" + Right("CanSeeMessages"),
                    "CanSeeBookings=" + Right("CanSeeBookings")
                };
                r.ServerInfo = new ServerInfoData { ServerInfo = string.Join("¤", parts) };
                r.SystemName = _seed.SystemName;
            });

            // Only InitServerInfo calls this, at logon, right before the client disconnects.
            ConnectionCloser.CloseAfterReply();
            return response;
        }

        public SystemTimeResponse GetSystemTime(DefaultRequest request)
        {
            return Call<SystemTimeResponse>(request, Need.Known, (s, r) => r.SystemTime = DateTime.Now);
        }

        // Extra event 2 (number of sessions) to the sessions subscribed to events.
        private void SessionsChanged()
        {
            var count = _sessions.All.Count(x => x.Operator != null).ToString();
            Notify(x => x.EventsSubscribed, cb => cb.ExtraEventRaised(2, count));
        }

        private void CheckSystem(RcardSystemTransferObject system)
        {
            if (system != null && !string.IsNullOrEmpty(system.SystemName) &&
                !string.Equals(system.SystemName.Trim(), _seed.SystemName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApplicationException("Unknown system: " + system.SystemName);
            }
        }

        private Operator CheckOperator(string name, string password)
        {
            var op = _seed.Operators.FirstOrDefault(o => string.Equals(o.Name, name?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (op == null || op.Password != (password ?? ""))
            {
                throw new ApplicationException("Wrong user name or password.");
            }

            if (op.MaxSessions > 0 && _sessions.CountLoggedOn(op) >= op.MaxSessions)
            {
                throw new ApplicationException("Maximalt antal inloggningar uppnått för " + op.Name + ".");
            }

            return op;
        }

        #endregion
    }
}
