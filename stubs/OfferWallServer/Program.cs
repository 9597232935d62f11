// Stand-in for the offer-wall and cross-promotion web server, as a program: listens on 127.0.0.1
// (`--port N`, default 9944) until stopped.
using System;
using System.Threading;

namespace OfferWallServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length == 2 && args[0] == "--port" ? int.Parse(args[1]) : 9944;
            using var server = new Server(port);
            Console.WriteLine("offer-wall server stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
