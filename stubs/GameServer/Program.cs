// Stands in for the game's server: `dotnet run --project stubs/GameServer -- 5080` serves the
// client on http://127.0.0.1:5080/ until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var server = new Server();
            server.Start(port);
            Console.WriteLine("GameServer on http://127.0.0.1:" + port + "/");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
