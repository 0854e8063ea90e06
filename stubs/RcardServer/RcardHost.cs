// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Hosts the service with ServiceHost and NetTcpBinding at net.tcp://localhost:PORT/RcardServices/RcardService,
// with the binding settings of the client's ProxyFactory (transport security without client credentials,
// 10 minute send/receive timeouts, the largest message sizes and reader quotas).
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using DaldaLia.M5.RcardService;

namespace RcardServer
{
    public sealed class RcardHost : IDisposable
    {
        private readonly ServiceHost _host;
        private AcceptNudger _nudger;

        public RcardHost(int port, string seedPath)
        {
            Store = new DataStore();
            var seed = Seed.Load(seedPath, Store);
            Service = new RcardService(Store, seed);
            Address = $"net.tcp://localhost:{port}/RcardServices/RcardService";
            _host = new ServiceHost(Service);
            // Every web request opens a connection that its client closes only later (a finalizer): Mono's
            // default of 10 open sessions would hold up the 11th connection until one closes. Mono accepts a channel only
            // while fewer than the lower of MaxConcurrentSessions and MaxConcurrentCalls are open, so both are raised.
            _host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 1000, MaxConcurrentCalls = 1000, MaxConcurrentInstances = 1000 });
            _host.AddServiceEndpoint(typeof(IRcardService), CreateBinding(), Address);
        }

        public string Address { get; }

        public RcardService Service { get; }

        public DataStore Store { get; }

        /// <summary>The seed file beside the program.</summary>
        public static string DefaultSeedPath => Path.Combine(Path.GetDirectoryName(typeof(RcardHost).Assembly.Location), "seed.json");

        public void Open()
        {
            _host.Open();
            _nudger = AcceptNudger.Start(_host); // a Mono listener's lost wake-up and dropped clients (see AcceptNudger)
            Service.StartTicks(TimeSpan.FromSeconds(4));
        }

        public void Dispose()
        {
            Service.StopTicks();
            _nudger?.Dispose();
            try
            {
                _host.Close(TimeSpan.FromSeconds(2));
            }
            catch (Exception)
            {
                _host.Abort();
            }
        }

        public static NetTcpBinding CreateBinding()
        {
            var bind = new NetTcpBinding(SecurityMode.Transport)
            {
                Security = { Transport = { ClientCredentialType = TcpClientCredentialType.None } }
            };
            bind.SendTimeout = new TimeSpan(0, 0, 10, 0);
            bind.ReceiveTimeout = new TimeSpan(0, 0, 10, 0);
            bind.MaxBufferPoolSize = 2147483647;
            bind.MaxReceivedMessageSize = 2147483647;
            bind.ReaderQuotas.MaxArrayLength = int.MaxValue;
            bind.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            bind.ReaderQuotas.MaxDepth = int.MaxValue;
            bind.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            bind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return bind;
        }
    }
}
