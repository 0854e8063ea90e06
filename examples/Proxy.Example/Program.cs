// Short example of library 006: connects to the server at the given endpoint, logs on and calls
// the per-area methods (ProviderCalls.cs, DrawingCalls.cs, WebCalls.cs).
// Run: mono examples/Proxy.Example/bin/Proxy.Example.exe net.tcp://localhost:8090/RcardServices/RcardService admin admin Demo
using System;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace Proxy.Example
{
    static partial class Program
    {
        static int Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "net.tcp://localhost:8090/RcardServices/RcardService";
            var user = args.Length > 1 ? args[1] : "admin";
            var password = args.Length > 2 ? args[2] : "admin";
            var system = args.Length > 3 ? args[3] : "Demo";

            var logger = new Log4NetLogger();
            var factory = new ProxyFactory(logger);
            var provider = new Provider(new DaldaLia.M5.RcardService.Proxy.Proxy(logger, factory), logger, factory, new ProxyDtoMapper());
            provider.Connect(url, null);
            provider.Logon(new RcardSystemModel { SystemName = system }, 1, user, password);
            Console.WriteLine("Logged on to " + system + " at " + url + " as " + user);

            DrawingCalls(provider);
            WebCalls(provider);
            // Last: ProviderCalls ends with InitServerInfo, after which the server closes the connection.
            ProviderCalls(provider, url, user, password, system);
            return 0;
        }
    }
}
