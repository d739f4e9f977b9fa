// Stand-in for the game's cloud-save and notice server: the console start.
using System;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (var app = CloudServer.Start(port))
            {
                Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
                app.WaitForShutdown();
            }
        }
    }
}
