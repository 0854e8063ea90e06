/*
 * Keeps one connection state per instance and shares it across calls: a lazily created provider, a
 * database provider and a web provider. ListSystems asks every configured server for its systems
 * and marks each server online or offline. Login connects and logs on, returns the session token,
 * then disconnects. AttachSession reconnects with that token and creates the database provider
 * that every generic Read/Create/Save/Update/Delete helper needs, so Login and then AttachSession
 * must succeed before those helpers are used. The helpers return false only when a caught
 * ApplicationException message contains "login". Any other ApplicationException is logged, the
 * method returns true, and its out value is left at -1 or null.
 */
using Newtonsoft.Json;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace WebAppELS
{
    public partial class RaService
    {
        protected const string ClientTag = "M5WEB";
        /// <summary>
        /// Substring looked for in ApplicationException messages. A match makes the data helpers
        /// return false, which is how callers learn the session token no longer works.
        /// </summary>
        protected const string TokenFail = "login";

        /// <summary>
        /// Created by the first of ListSystems, Login or AttachSession and reused after that. The
        /// database provider is assigned only after a successful logon or reconnect, and the web
        /// provider only in AttachSession.
        /// </summary>
        protected IProvider _provider;
        protected IDatabaseProvider _dbProvider;
        protected IWebProvider _webProvider;

        protected readonly DaldaLia.M5.LoggingContract.ILogger _tLogger = new Log4NetLogger();

        public RaService()
        {
        }

        // call DetachSession when finalize GarbageCollector
        ~RaService()
        {
            // The finalizer only disconnects the provider's proxy. It does not log off, so the
            // server-side session outlives this object.
            DetachSession();
        }

        // Error codes for login
        public enum LoginError
        {
            /// <summary>
            /// Each value marks the Login stage that stopped. ConfigError means the endpoint id has
            /// no configuration, SystemInvalid means the system is not allowed for it, and
            /// ConnectFailed means Connect threw. LoginsExceeded means the logon error mentioned
            /// "Maximalt", and LoginFailed covers every other logon or server-info failure.
            /// </summary>
            Ok,
            ConfigError,
            SystemInvalid,
            ConnectFailed,
            LoginFailed,
            LoginsExceeded
        }

        public DateTime GetSystemTime()
        {
            try
            {
                // Every exception is caught, including the one raised when no provider exists yet,
                // so the method always returns a time. It falls back to the local clock.
                return _provider.GetSystemTime();
            }
            catch (Exception e)
            {
                _tLogger.Error(e);
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns null when the configuration cannot be read. Otherwise it returns one entry for
        /// every configured server with a non-empty url.
        /// </summary>
        public rcoservers ListSystems()
        {
            // The proxy and factory are built on every call but are only used when no provider
            // exists yet. An existing provider keeps its own proxy.
            var proxyFactory = new ProxyFactory(_tLogger);
            var proxy = new Proxy(_tLogger, proxyFactory);

            //Create provider if it does not exists
            if (_provider == null)
            {
                _provider = new Provider(proxy, _tLogger, proxyFactory, new ProxyDtoMapper());
            }


            rcoservers cfg = ConfigHelper.GetConfigObject();
            if (cfg == null)
            {
                _tLogger.Error("GetConfigObject failed");
                return null;
            }
            var servers = new List<rcoserversServer>();
            foreach (var server in cfg.server)
            {
                // Name and identity default to empty strings, so null configuration values never
                // reach the output or the service model.
                string serverName = "";
                string identity = "";
                int id = server.id;

                if (server.name != null)
                    serverName = server.name;

                if (server.identity != null)
                    identity = server.identity;


                var url = server.url;

                // Servers without a url are left out of the result entirely, not reported as
                // offline.
                if (string.IsNullOrEmpty(url))
                    continue;

                // For all "localhost" servers, substitute identity with host's machine name (=os name)
                if (url.ToLower().Contains("localhost") || url.Contains("127.0.0.1"))
                {
                    identity = Environment.MachineName;
                }



                IEnumerable<RcardSystemModel> systems;
                try
                {
                    // If this throws, the server is listed with online=false and systems=null and
                    // the loop moves on, so one unreachable server does not stop the listing.
                    systems = _provider.GetRcardSystems(new RcardServiceModel(url, identity));
                }
                catch (Exception e)
                {
                    _tLogger.Error(e);
                    servers.Add(new rcoserversServer
                    {
                        id = id,
                        name = serverName,
                        url = url,
                        systems = null,
                        online = false
                    });
                    continue;
                }

                var systemList = new List<rcoserversServerSystem>();
                foreach (var serverSystem in systems)
                {
                    // With no systems configured for the server, every remote system is listed.
                    // Otherwise only remote systems whose names match a configured name, ignoring
                    // case, are kept, with the remote spelling. For example, configured "abc"
                    // admits remote "ABC".
                    if (server.systems == null)
                    {
                        systemList.Add(new rcoserversServerSystem
                        {
                            name = serverSystem.SystemName,
                            timestamp = serverSystem.ChangedTimeStamp
                        });
                    }
                    else
                    {
                        foreach (var okSystem in server.systems)
                        {
                            if (serverSystem.SystemName.ToLower().Equals(okSystem.name.ToLower()))
                            {
                                systemList.Add(new rcoserversServerSystem
                                {
                                    name = serverSystem.SystemName,
                                    timestamp = serverSystem.ChangedTimeStamp
                                });
                                // Stops after the first match, so a name configured twice still
                                // adds the remote system only once.
                                break;
                            }
                        }
                    }

                }

                // The server counts as online once the query succeeds, even when no system passed
                // the filter and the array is empty.
                servers.Add(new rcoserversServer
                {
                    id = id,
                    name = serverName,
                    url = url,
                    systems = systemList.ToArray(),
                    online = true
                });
            }
            return new rcoservers
            {
                server = servers.ToArray()
            };
        }

        // Connect and logon to Rc@rd and attach provider
        public LoginError Login(string user, string password, int id, string system, DaldaLia.M5.LanguageServices.Language langCode, out string guid)
        {
            // The token stays empty on every failure path and is set only just before returning
            // Ok.
            guid = string.Empty;
            var proxyFactory = new ProxyFactory(_tLogger);
            var proxy = new Proxy(_tLogger, proxyFactory);

            // This matters only if this proxy becomes the provider's proxy. The id is set again
            // below on whichever proxy the provider actually holds.
            proxy.ApplicationId = M5ApplicationId.M5Application.ELS;

            string endPointAddress;
            string identity;

            try
            {
                //Create provider if it does not exists
                if (_provider == null)
                {
                    _provider = new Provider(proxy, _tLogger, proxyFactory, new ProxyDtoMapper());
                }
                _provider.Proxy.ApplicationId = M5ApplicationId.M5Application.ELS;
            }
            catch (Exception e)
            {
                // A failure to create the provider is only logged and the method goes on. If the
                // provider is still null, Connect below throws and the result is ConnectFailed.
                var msg = e.InnerException != null ? $", {e.InnerException.Message}" : "";
                _tLogger.Error($"Create provider failed, {e.Message}{msg}");
            }

            if (!ConfigHelper.GetEndpoint(id, out endPointAddress, out identity))
            {
                _tLogger.Error($"No configuration for endpoint id: {id}");
                return LoginError.ConfigError;
            }

            if (!ConfigHelper.ValidateSystem(id, system))
            {
                _tLogger.Error($"No configuration for endpoint id: {id}");
                return LoginError.SystemInvalid;
            }

            //Connect
            try
            {
                // Connect must succeed before Logon. Any exception here becomes ConnectFailed
                // without trying to log on.
                _provider.Connect(endPointAddress, identity);
            }
            catch (Exception e)
            {
                _tLogger.Error(e);
                return LoginError.ConnectFailed;
            }
            try
            {
                //Logon
                _provider.Logon(new RcardSystemModel { SystemName = system }, (int)langCode, user, password);

                //Retrieve server time offset to check build timestamps
                _provider.InitServerInfo(user, password);

                // The database provider is replaced only after both Logon and InitServerInfo
                // succeed, so a failed login leaves the previous one in place.
                _dbProvider = new DatabaseProvider(_provider.Proxy);
            }
            catch (Exception e)
            {
                _tLogger.Error(e);
                // The exceeded-logins case is told apart only by this text in the exception
                // message. Every other failure in this block becomes LoginFailed.
                if (e.Message.Contains("Maximalt"))
                {
                    return LoginError.LoginsExceeded;
                }

                return LoginError.LoginFailed;
            }

            // record session id to be used by client
            guid = _provider.Proxy.SessionAccessToken;

            // release provider, client will have to make a new attach -> login
            _provider.Proxy.Disconnect();

            // The provider stays created but disconnected, so a later AttachSession on this
            // instance reuses it.
            return LoginError.Ok;
        }

        // Connect and Attach to existing session at Rc@rd
        public bool AttachSession(int id, string guid)
        {
            // Unlike Login, this method does not validate the system against configuration. It
            // returns false only when the endpoint is missing or Connect fails.
            var proxyFactory = new ProxyFactory(_tLogger);
            var proxy = new Proxy(_tLogger, proxyFactory);

            proxy.ApplicationId = M5ApplicationId.M5Application.ELS;

            string endPointAddress;
            string identity;

            try
            {
                //Create provider if it does not exists
                if (_provider == null)
                {
                    _provider = new Provider(proxy, _tLogger, proxyFactory, new ProxyDtoMapper());
                }

                if (_webProvider == null)
                {
                    // The web provider is created once, around the proxy the provider held at that
                    // moment.
                    _webProvider = new WebProvider(_provider.Proxy);
                }

                // The token must be set on the proxy before Connect below, so the connection
                // resumes the session that Login created instead of starting a new one.
                _provider.Proxy.SessionAccessToken = guid;
                _provider.Proxy.ApplicationId = M5ApplicationId.M5Application.ELS;
            }
            catch (Exception e)
            {
                // Setup errors are only logged. If the provider stays null, Connect below throws
                // and the method returns false.
                _tLogger.Error(e);
            }

            if (!ConfigHelper.GetEndpoint(id, out endPointAddress, out identity))
            {
                _tLogger.Error("GetEndpoint url failed");
                return false;
            }

            // Use existing session information to reconnect to Rc@rd

            try
            {
                _provider.Connect(endPointAddress, identity);
                // The data helpers call this database provider, so it is rebuilt on every
                // successful attach around the reconnected proxy.
                _dbProvider = new DatabaseProvider(_provider.Proxy);
            }
            catch (Exception e)
            {
                _tLogger.Error(e);
                return false;
            }

            // Takes the server time, or the local time when that call fails, because GetSystemTime
            // never throws.
            PatchHelper.SystemTime = GetSystemTime();

            return true;
        }

        // detach from Rc@rd session, set provider to disconnected state
        public void DetachSession()
        {
            // Does nothing when no provider was ever created. The session itself stays open on the
            // server.
            if (_provider != null)
            {
                _provider.Proxy.Disconnect();
            }
        }

        // logout from Rc@rd
        public void Logout()
        {
            try
            {
                // A missing provider or a failed logoff is caught and only logged, so Logout never
                // throws.
                _provider.Logoff();
            }
            catch (Exception e)
            {
                _tLogger.Error(e);
            }
        }



        /// <summary>
        /// True here means the session token is still usable, not that the row was deleted. Check
        /// the count: it is -1 unless the status is SUCCESS, and then it holds RowsAffected.
        /// </summary>
        public bool DeleteOne<T>(T item, out int count) where T : DbBase
        {
            count = -1;
            try
            {
                DbResult result = _dbProvider.Delete<T>(item, true);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    count = result.RowsAffected;
                }
                else
                {
                    _tLogger.Error("DeleteOne<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                // The item may be null, so its id is read only when it exists.
                string idstr = item != null ? item.Id.ToString() : "null";
                _tLogger.Error($"DeleteOne<{typeof(T).Name}> failed, id={idstr}");
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;

            }
            return true;
        }

        public bool DeleteMany<T>(ICollection<T> items, out int count) where T : DbBase
        {
            count = -1;
            try
            {
                // The whole collection goes to the provider in one call, and the count is the
                // total of rows affected.
                DbResult result = _dbProvider.Delete<T>(items, true);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    count = result.RowsAffected;
                }
                else
                {
                    _tLogger.Error("DeleteMany<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"DeleteMany<{typeof(T).Name}> failed");
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;

            }
            return true;
        }

        /// <summary>
        /// The object is null when nothing was read or a non-token error occurred, yet the method
        /// still returns true, so callers must check for null. Only ApplicationException is caught,
        /// so other exceptions reach the caller, including one from a null opt.
        /// </summary>
        public bool ReadOne<T>(QueryHelper opt, out T retObj) where T : DbBase
        {
            retObj = null;

            try
            {
                retObj = _dbProvider.SelectOne<T>(opt.filter, opt.include);
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"ReadOne<{typeof(T).Name}> failed, filter=" + opt.filter);
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        public bool ReadMany<T>(QueryHelper opt, out ICollection<T> retList) where T : DbBase
        {
            retList = null;
            try
            {
                // ToList runs inside the try, so an ApplicationException raised while the results
                // are enumerated is handled here too.
                retList = _dbProvider.Select<T>(opt.filter, opt.include, opt.offset, opt.limit, opt.order).ToList();
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"ReadMany<{typeof(T).Name}> failed, filter=" + opt.filter);
                _tLogger.Error(ae);

                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        public bool ReadCount<T>(QueryHelper opt, out long count) where T : DbBase
        {
            // The count stays -1 when the query fails for a reason other than the token.
            count = -1;
            try
            {
                count = _dbProvider.Count<T>(opt.filter, true);
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"ReadCount<{typeof(T).Name}> failed, filter=" + opt.filter);
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        // Create one object on the Rc@rd server
        public bool CreateOne<T>(T createObj, out int createdId, bool signalDb = true) where T : DbBase
        {
            createdId = -1;
            // A null object returns true with createdId -1 and never reaches the server.
            if (createObj == null)
                return true;
            try
            {
                DaldaLia.M5.DataAccessContract.DbResult result = _dbProvider.Save<T>(createObj, signalDb);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    // The saved result can list inserted objects of several types. The first entry
                    // whose ObjectType equals the full type name from typeof(T).ToString()
                    // supplies the id. If none matches, createdId stays -1 even though the status
                    // is SUCCESS.
                    foreach (InsertedObjectInfo info in result.InsertedObjectInfoList)
                    {
                        if (info.ObjectType.Equals(typeof(T).ToString()))
                        {
                            createdId = info.InsertedId;
                            break;
                        }
                    }
                }
                else
                {
                    _tLogger.Error("CreateOne<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"CreateOne<{typeof(T).Name}> failed");
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        public bool Save<T>(T saveObj, out int affectedRows) where T : DbBase
        {
            affectedRows = -1;
            if (saveObj == null)
                return true;
            try
            {
                // Uses the Save overload without a signal argument, unlike CreateOne and SaveMany,
                // which pass signalDb.
                DaldaLia.M5.DataAccessContract.DbResult result = _dbProvider.Save(saveObj);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    affectedRows = result.RowsAffected;
                }
                else
                {
                    _tLogger.Error("Save<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                var idstr = saveObj != null ? saveObj.Id.ToString() : "null";
                _tLogger.Error($"Save<{typeof(T).Name}> failed, id=" + idstr);
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        public bool SaveMany<T>(ICollection<T> objectList, out int affectedRows, bool signalDb = true) where T : DbBase
        {
            affectedRows = -1;
            // A null or empty list returns true with affectedRows -1 and makes no server call.
            if (objectList == null || objectList.Count == 0)
                return true;
            try
            {
                DbResult result = _dbProvider.Save<T>(objectList, signalDb);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    affectedRows = result.RowsAffected;
                }
                else
                {
                    _tLogger.Error("SaveMany<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                _tLogger.Error($"SaveMany<{typeof(T).Name}> failed");
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }
            return true;
        }

        // update existing object on the Rc@rd server
        public bool UpdateOne<T>(T updateObj, out int affectedRows) where T : DbBase
        {
            affectedRows = -1;
            try
            {
                // Calls the same provider Save as Save<T>, but a null object is passed on instead
                // of returning early, and the catch block guards the id for that case.
                DbResult result = _dbProvider.Save(updateObj);

                if (result.CurrentDbResultStatus == DbResultStatus.SUCCESS)
                {
                    affectedRows = result.RowsAffected;
                }
                else
                {
                    _tLogger.Error("UpdateOne<" + typeof(T) + ">, result:" + result.CurrentDbResultStatus + ", extrainfo:" + result.ExtraInfo);
                }
            }
            catch (ApplicationException ae)
            {
                var idstr = updateObj != null ? updateObj.Id.ToString() : "null";
                _tLogger.Error($"UpdateOne<{typeof(T).Name}> failed, id=" + idstr);
                _tLogger.Error(ae);
                if (ae.Message.Contains(TokenFail))
                    return false;
            }

            return true;
        }
    }
}
