using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.Threading;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// A proxyFactory for creating NetTcpBinding proxies to the rcardservice.
    /// By using a proxyFactory for all proxy creation a check for certificate validation.
    /// </summary>
    public class ProxyFactory
    {
        /// <summary>
        /// Static, so the logger of the most recently constructed factory is used by all instances.
        /// The static GetPortNumber also uses it, and it is null until a factory exists, hence the
        /// null-conditional calls there.
        /// </summary>
        private static ILogger _logger;

        private bool _debugMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyFactory"/> class using the given <see cref="ILogger"/>.
        /// </summary>
        public ProxyFactory(ILogger logger)
        {
            // sets the new generation of certificates compatible with .NET before creating a WCF proxy.
            _logger = logger;
            // This AppContext switch is process-wide. It is set here so it is in place before any
            // channel is created from this factory.
            AppContext.SetSwitch("Switch.System.IdentityModel.DisableMultipleDNSEntriesInSANCertificate", true);
            _debugMode = false;
        }

        /// <summary>
        /// Creates proxies in test mode, without transport security and certificate validation.
        /// </summary>
        public void ForceDebugMode()
        {
            _debugMode = true;
        }

        /// <summary>
        /// Creates a proxy in live mode regardless of the command settings / ConfigFile
        /// </summary>
        public void ForceLiveMode()
        {
            _debugMode = false;
        }

        /// <summary>
        /// Create a <see cref="RcardService"/> proxy using the <see cref="NetTcpBinding"/>.
        /// </summary>
        /// <param name="serverUri">Server Uri for the service endpoint.</param>
        /// <param name="callbackInstance">Callback instance where callback events will be sent to if any.</param>
        /// <param name="identity">The RA-Server SPN</param>
        /// <returns>RC@rd proxy service.</returns>
        public IRcardService CreateServiceProxy(string serverUri, IRcardServiceCallback callbackInstance, string identity)
        {
            // Create wait event.
            var waitEvent = new ManualResetEventSlim();

            _logger.Debug("IDENTITY = " + identity);

            EndpointAddress endpointAddress;
            // With an identity, WCF expects the service to present that DNS identity instead of
            // the host named in serverUri. new Uri throws on a malformed address.
            if (!string.IsNullOrEmpty(identity))
            {
                endpointAddress = new EndpointAddress(new Uri(serverUri), new DnsEndpointIdentity(identity));
            }
            else
            {
                endpointAddress = new EndpointAddress(serverUri);
            }

            var binding = CreateBinding();

            _logger.Debug("Creating new service proxy");

            // Try to create a R-Server proxy.
            IRcardService proxy = null;
            var factory = new DuplexChannelFactory<IRcardService>(callbackInstance, binding, endpointAddress);

            // If the server are not secured then the certificate cannot be validated
            if (factory.Credentials == null)
            {
                return null;
            }

            // Only validate the certificate when in "Live" wil be skipped in "Debug"
            if (!_debugMode)
            {
                // Custom validation applies only in live mode. Debug mode uses SecurityMode.None,
                // where there is no service certificate to check.
                factory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
                factory.Credentials.ServiceCertificate.Authentication.CustomCertificateValidator = new FenvatiaCertificateValidator();
            }

            Exception exception = null;
            // The channel is created on the thread pool while the caller blocks until it signals.
            // Any exception is captured there and rethrown on the calling thread. A WCF channel
            // opens on its first call, so connection failures usually surface at the caller's
            // first service call.
            ThreadPool.QueueUserWorkItem(
                obj =>
                {
                    try
                    {
                        // Call the service to start the channel to open.
                        proxy = factory.CreateChannel();
                    }
                    catch (TimeoutException ex)
                    {
                        exception = ex;
                    }
                    catch (CommunicationException ex)
                    {
                        exception = ex;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }

                    // Signal to main thread.
                    waitEvent.Set();
                });

            // Wait until service is up and running.
            waitEvent.Wait();

            // Throw any exceptions that occurred during connect.
            if (exception != null)
            {
                throw exception;
            }

            return proxy;
        }

        /// <summary>
        /// Create a <see cref="NetTcpBinding"/>.
        /// </summary>
        /// <returns><see cref="NetTcpBinding"/>.</returns>
        private System.ServiceModel.Channels.Binding CreateBinding()
        {
            // Debug mode drops transport security and logs the warning at Error level so it stands
            // out.
            var securityMode = SecurityMode.None;
            if (!_debugMode)
            {
                securityMode = SecurityMode.Transport;
            }
            else
            {
                securityMode = SecurityMode.None;
                _logger.Error("WARNING! The client are about to connect to an unsecure service");
            }

            // The service authenticates with its certificate, and the client sends no transport
            // credential.
            var bind = new NetTcpBinding(securityMode)
            {
                Security =
                {
                    Transport = { ClientCredentialType = TcpClientCredentialType.None }
                }
            };

            // TimeSpan(0, 0, 10, 0) is 10 minutes, used for both sending and receiving.
            bind.SendTimeout = new TimeSpan(0, 0, 10, 0);
            bind.ReceiveTimeout = new TimeSpan(0, 0, 10, 0);


            // All size and reader quotas are raised to int.MaxValue, so large responses are not
            // rejected by the binding's default limits.
            bind.MaxBufferPoolSize = int.MaxValue;
            bind.MaxReceivedMessageSize = int.MaxValue;
            bind.ReaderQuotas.MaxArrayLength = int.MaxValue;
            bind.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            bind.ReaderQuotas.MaxDepth = int.MaxValue;
            bind.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            bind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return bind;
        }

        /// <summary>
        /// Can be used by an external application to create a correct endpointAddress in correct format to the service.
        /// </summary>
        /// <param name="ipAddress">Ip-Address of target server.</param>
        /// <param name="portNumber">Port on target server.</param>
        /// <returns> Endpoint address as a string. </returns>
        public static string CreateEndPointAddress(string ipAddress, int portNumber)
        {
            if (ipAddress.Equals("127.0.0.1") || ipAddress.Equals("localhost", StringComparison.CurrentCultureIgnoreCase))
            {
                ipAddress = Environment.MachineName;
            }

            return $"net.tcp://{ipAddress}:{portNumber}/RcardServices/RcardService";
        }

        /// <summary>
        /// Used for parsing application info (port) from application setting file.
        /// </summary>
        /// <returns> The port to use for connecting to the D-NetServiceHost. </returns>
        public static int GetPortNumber()
        {
            // The port is looked up in this order: this application's settings, then
            // RcardClient.exe.config in the base directory, then 8090. A missing key in that file
            // throws on .Value and also ends in 8090.
            if (int.TryParse(ConfigurationManager.AppSettings["PortNumber"], out var port))
            {
                return port;
            }
            
            _logger?.Debug("Failed loading port from the specific config file.");
            try
            {
                var map = new ExeConfigurationFileMap
                {
                    ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RcardClient.exe.config")
                };
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None); 
                string portAsString = configuration.AppSettings.Settings["PortNumber"].Value;
                if (!int.TryParse(portAsString, out port))
                {
                    _logger?.Debug("Could not parse port number from the main config file, using default port.");
                    port = 8090;
                }
            }
            catch (Exception ex)
            {
                _logger?.Debug(ex.Message + "\nCould not parse port number from the main config file, using default port.");
                port = 8090;
            }
            return port;
        }
    }
}
