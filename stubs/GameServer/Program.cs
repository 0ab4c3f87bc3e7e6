// Stand-in for the game's battle server, its console start:
// dotnet run --project stubs/GameServer -- --port N [--time S] [--interval MS] [--map SIZE]
using System;
using System.Globalization;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            double Arg(string name, double def)
            {
                int i = Array.IndexOf(args, "--" + name) + 1;
                return i > 0 && i < args.Length ? double.Parse(args[i], CultureInfo.InvariantCulture) : def;
            }
            var server = new Server(Arg("time", 300), (int)Arg("interval", 30), (float)Arg("map", 50));
            server.Start((int)Arg("port", 7777));
            Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port + ", battle " + server.BattleId);
            server.Ended.Wait();
        }
    }
}
