// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Usage: mono RcardServer.exe [port] [seed file]
// The port defaults to appSettings "Port" in RcardServer.exe.config (8090); the seed to seed.json beside it.
using System;
using System.Configuration;
using System.Threading;

namespace RcardServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 8090;
            if (int.TryParse(ConfigurationManager.AppSettings["Port"], out var configured))
            {
                port = configured;
            }

            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: RcardServer.exe [port] [seed file]");
                return 2;
            }

            var seed = args.Length > 1 ? args[1] : RcardHost.DefaultSeedPath;
            using (var host = new RcardHost(port, seed))
            {
                host.Open();
                Console.WriteLine("RcardServer (stand-in for the access-control server) listening at " + host.Address);
                Thread.Sleep(Timeout.Infinite);
            }

            return 0;
        }
    }
}
