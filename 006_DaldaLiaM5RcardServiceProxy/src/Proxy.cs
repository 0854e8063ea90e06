using System;
using System.Configuration;
using System.ServiceModel;
using System.Timers;
using DaldaLia.M5.DataAccessContract;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// A proxy to the rcardservice that exposes all functions of the IRcardservice interface.
    /// </summary>
    public class Proxy : IProxy
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger _logger;

        private readonly ProxyFactory _proxyFactory;

        /// <summary>
        /// This timer is checking that we are connected to the service every 10 seconds. If contact is lost <see cref="IsAlive"/> is set to false.
        /// </summary>
        private Timer _keepAliveTimer;

        /// <summary>
        /// This is the current RcardServiceProxy
        /// </summary>
        private IRcardService _rcardServiceProxy;

        /// <summary>
        ///     Gets a value indicating whether or not the Rcardservice RcardService proxy instance is alive.
        /// </summary>
        public bool IsAlive { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Proxy" /> class using the default <see cref="ProxyFactory" />.
        /// </summary>
        public Proxy(ILogger logger, ProxyFactory proxyFactory)
        {
            _logger = logger;
            _proxyFactory = proxyFactory;
            
            // ApplicationId is resolved in this order: the "ApplicationId" setting, then
            // "ClientTag", then Rclient2000. Parsing ignores case, and Enum.TryParse also accepts
            // numeric strings. A missing key yields null, which fails to parse and falls through
            // to the next source.
            if (Enum.TryParse(ConfigurationManager.AppSettings.Get("ApplicationId"), true, out M5Application applicationId))
            {
                ApplicationId = applicationId;
            }
            else if (Enum.TryParse(ConfigurationManager.AppSettings.Get("ClientTag"), true, out applicationId))
            {
                ApplicationId = applicationId;
            }
            else
            {
                ApplicationId = M5Application.Rclient2000;
            }
        }

        /// <summary>
        ///     Gets or sets the session access token.
        /// </summary>
        public string SessionAccessToken { get; set; }

        /// <summary>
        ///     Gets or sets the user access token.
        /// </summary>
        public string UserAccessToken { get; set; }

        /// <summary>
        ///     Gets or sets the user PK associated with the user access token.
        /// </summary>
        public int PkUserNumber { get; set; }

        /// <summary>
        ///     Gets or sets the web policy text.
        /// </summary>
        public string WebPolicy { get; set; }

        /// <summary>
        ///     Gets or sets password expired.
        /// </summary>
        public int PasswordExpired { get; set; }

        /// <summary>
        ///     Is used for communicating with legacy systems. All new systems should utilize tokens, will be deprecated at some point.
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        ///     Is used for sharing extra information with C@rd. Like Window version number and computer name on the involved client.
        /// </summary>
        public string ClientInfo { get; set; }

        /// <summary>
        ///     Gets or sets the Client tag.
        /// </summary>
        public M5Application ApplicationId { get; set; }

        /// <summary>
        ///     Gets or sets the operator language
        /// </summary>
        public int Language { get; set; }

        /// <summary>
        ///     Gets an instance of a raw <see cref="IRcardService" /> proxy.
        /// </summary>
        public IRcardService Instance => _rcardServiceProxy;

        /// <summary>
        ///     Used to call to the service to create a new proxy.
        /// </summary>
        /// <param name="endPointAddress">Endpoint address of the service.</param>
        /// <param name="callbackInstance">Callback instance to be used by the service proxy.</param>
        /// <param name="identity">Contains the identity of the service host, service principal names (SPNs).</param>
        public void Connect(string endPointAddress, IRcardServiceCallback callbackInstance, string identity)
        {
            try
            {
                // The field is assigned before the token request because Instance reads it.
                _rcardServiceProxy = _proxyFactory.CreateServiceProxy(endPointAddress, callbackInstance, identity);

                // The token request carries whatever tokens this object already holds. On a reused
                // proxy that may be an earlier user or session token.
                var message = PrepareRequest(new TokenRequest());
                _logger.Debug("Trying to connect to the service by requesting a new operator token");

                var response = Instance.GetToken(message);
                _logger.Debug("Operator token successfully received");

                SessionAccessToken = response.AccessToken;
                // Application and language are taken from the response only when the server
                // reports a known application. Otherwise the configured ApplicationId stays.
                if (response.ApplicationId != M5Application.Unknown)
                {
                    ApplicationId = response.ApplicationId;
                    Language = response.Language;
                }


                // Explicitly set empty user tokens in case of reuse of proxy.
                UserAccessToken = "";
                PkUserNumber = 0;
                WebPolicy = "";
                PasswordExpired = 0;

                // Start keep-alive if only Rclient.
                if (!M5ApplicationId.IsWebApp(ApplicationId))
                {
                    // Only non-web applications get IsAlive and the keep-alive ping. For web
                    // applications IsAlive keeps its previous value.
                    IsAlive = true;

                    // Start the keep alive timer
                    StartKeepAliveTimer();
                }
            }
            catch (Exception ex)
            {
                // Disconnect stops the timer and clears the proxy, so after a failed connect
                // Instance is null. The bare throw keeps the original stack trace.
                Disconnect();

                _logger.Debug("Failed to receive operator the token");
                _logger.Error(ex);

                throw;
            }
        }

        /// <summary>
        ///     Used to call the service to create a new user proxy.
        /// </summary>
        /// <param name="endPointAddress">Endpoint address of the service.</param>
        /// <param name="callbackInstance">Callback instance to be used by the service proxy.</param>
        /// <param name="identity">Contains the identity of the service host, service principal names (SPNs).</param>
        public void ConnectUser(string endPointAddress, IRcardServiceCallback callbackInstance, string identity)
        {
            try
            {
                // Unlike Connect, this path neither starts the keep-alive timer nor changes
                // IsAlive.
                _rcardServiceProxy = _proxyFactory.CreateServiceProxy(endPointAddress, callbackInstance, identity);

                var message = PrepareRequest(new TokenRequest());
                _logger.Debug("Request GetUserToken");
                var response = Instance.GetUserToken(message);
                _logger.Debug($"Response with UserAccessToken for PkUser:{response.PkUser}");

                UserAccessToken = response.AccessToken;
                // Clearing the session token means PrepareRequest sends only the user token from
                // now on.
                SessionAccessToken = "";
                // With an Unknown application only UserAccessToken is replaced. The other user
                // fields keep their previous values.
                if (response.ApplicationId != M5Application.Unknown)
                {
                    ApplicationId = response.ApplicationId;
                    PkUserNumber = response.PkUser;
                    WebPolicy = response.WebPolicy;
                    PasswordExpired = response.PasswordExpired;
                    Language = response.Language;
                    ClientSecret = response.ClientSecret;
                    ClientInfo = response.ClientInfo;
                }

            }
            catch (Exception ex)
            {
                Disconnect();

                _logger.Debug("Failed to receive the user token");
                _logger.Error(ex);

                throw;
            }
        }

        /// <summary>
        ///     Used to disconnect to the service proxy and close the connection.
        /// </summary>
        public void Disconnect()
        {
            // Stop the event timers
            StopKeepAliveTimer();

            // The field is cleared before closing, so Instance is null even if Close fails. Abort
            // tears the channel down without the graceful close that a faulted channel cannot
            // complete.
            var channel = _rcardServiceProxy as IClientChannel;
            _rcardServiceProxy = null;

            if (channel == null)
            {
                return;
            }

            try
            {
                channel.Close();
            }
            catch (Exception)
            {
                channel.Abort();
            }
        }

        /// <summary>
        ///     Prepares a request by creating a unique request id and adding client secret.
        /// </summary>
        /// <typeparam name="T">The message type of request.</typeparam>
        /// <param name="request">The request.</param>
        /// <returns> A modified request </returns>
        public T PrepareRequest<T>(T request) where T : RequestBase
        {
            // Every request gets a fresh GUID, which VerifyResponse compares with the response
            // CorrelationId.
            request.RequestId = CreateUniqueRequestId();
            request.ApplicationId = ApplicationId;
            request.ClientSecret = ClientSecret;
            // The user token takes precedence. The session token is sent only when the user token
            // is null or empty.
            request.AccessToken = UserAccessToken;
            if (string.IsNullOrEmpty(UserAccessToken))
            {
                request.AccessToken = SessionAccessToken;
            }

            request.ClientInfo = ClientInfo;

            return request;
        }

        /// <summary>
        /// Checks for correct correlation id and message response type.
        /// <exception cref="ArgumentNullException">If request or response are null.</exception>
        /// </summary>
        /// <param name="response">The response from a service.</param>
        /// <param name="request">The matching request to the response.</param>
        public void VerifyResponse(ResponseBase response, RequestBase request)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The correlation check runs before the status check, so a reply to another request is
            // reported as a mismatch even if it also carries an error. ExceptionType is passed to
            // callers in Data under "ExceptionTypeString".
            if (request.RequestId != response.CorrelationId)
            {
                throw new ApplicationException("RequestId and CorrelationId do not match.")
                {
                    Data =
                    {
                        {"ExceptionTypeString", response.ExceptionType}
                    }
                };
            }

            if (response.MessageResponse != MessageResponseType.Success)
            {
                throw new ApplicationException(response.Message)
                {
                    Data =
                    {
                        {"ExceptionTypeString", response.ExceptionType}
                    }
                };
            }
        }

        /// <summary>
        /// Starts the keep alive timer.
        /// </summary>
        private void StartKeepAliveTimer()
        {
            // The timer is created once and reused across reconnects. The handler is attached only
            // here, so repeated Connect calls never add it twice.
            if (_keepAliveTimer == null)
            {
                // Create the timer
                _keepAliveTimer = new Timer
                {
                    Interval = 10000
                };
                _keepAliveTimer.Elapsed += KeepAliveTimerElapsed;
            }

            // Start the timer
            _keepAliveTimer.Start();
        }

        /// <summary>
        /// Stops the keep alive timer.
        /// </summary>
        private void StopKeepAliveTimer()
        {
            // Stop the timer
            _keepAliveTimer?.Stop();
        }

        /// <summary>
        /// When timer triggers a ping is executed to keep the connection open. Marks the proxy as not alive if the ping fails.
        /// </summary>
        /// <param name="sender">Timer that was triggered.</param>
        /// <param name="e">Timer event args.</param>
        private void KeepAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread. If Disconnect has cleared the proxy, Instance is null,
            // and the resulting exception also marks the proxy not alive.
            var sendTime = DateTime.Now;

            var request = PrepareRequest(new DefaultRequest());
            try
            {
                Instance.Ping(request);
                _logger.Debug("Ping response time " + (DateTime.Now - sendTime).Milliseconds.ToString(System.Globalization.CultureInfo.CurrentCulture) + " ms");
            }
            catch (Exception ex)
            {
                _logger.Debug("Ping failed to reach the service " + ex);
                // A later successful ping does not restore IsAlive. Within this class only Connect
                // sets it to true.
                IsAlive = false;
            }
        }

        /// <summary>
        /// Creates a unique request id.
        /// </summary>
        /// <returns> A unique Guid as a string. </returns>
        private static string CreateUniqueRequestId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
