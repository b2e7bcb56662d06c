// Stand-in for the game's share and redeem server, as a console program:
// dotnet run --project stubs/server -- PORT [key1=OFF] [key2=OFF]   (runs until killed)
using System;
using System.Linq;
using System.Threading;

namespace ShareServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: ShareServer PORT [key1=OFF] [key2=OFF]");
                return 2;
            }
            bool key1On = !args.Skip(1).Any(a => a.Equals("key1=OFF", StringComparison.OrdinalIgnoreCase));
            bool key2On = !args.Skip(1).Any(a => a.Equals("key2=OFF", StringComparison.OrdinalIgnoreCase));
            StandIn server = new StandIn(port, key1On, key2On);
            server.Start();
            Console.WriteLine("ShareServer listening on http://127.0.0.1:" + port + "/ (key1=" + (key1On ? "ON" : "OFF") + ", key2=" + (key2On ? "ON" : "OFF") + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
