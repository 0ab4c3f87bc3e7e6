// Stand-in for the game's battle server: a plain lockstep relay speaking NetMain's protocol, no game rules.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    // One battle on 127.0.0.1. Every interval each client gets its next frame (numbered from 1 per
    // connection): the news for it, then everyone's inputs since the last frame (own ones too).
    public class Server
    {
        // dress1 ball, dress2 light, dress3 tail, dress4 shots (src/prefabs.txt); the last ball is
        // missing there on purpose (plain ball fallback).
        static readonly string[][] Dresses =
        {
            new[] { "pifu/dress1", "pifu/light1", "pifu/tail1", "baozi/food1" },
            new[] { "pifu/dress2", null, "pifu/tail2", null },
            new[] { "pifu/dress3", "pifu/light1", null, null },
            new[] { "pifu/nosuchdress", null, null, null },
        };
        // A player's size for GroupManager.lua: it may split (20), then shoot (16).
        const float PlayerSize = 40;
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        public int Port;
        public long BattleId = Random.Shared.Next(100000, 1000000);
        public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();

        readonly double time;
        readonly float mapSize;
        int interval;
        readonly Stopwatch clock = new Stopwatch();
        readonly List<Client> clients = new List<Client>();
        readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        readonly List<Input> inputs = new List<Input>();
        TcpListener listener;
        int spawns;

        class Client
        {
            public TcpClient tcp;
            public int userId;
            public uint frame;
            public List<object> next = new List<object>(); // the news for its next frame
        }

        class Player
        {
            public int userId;
            public string leagueId, userName;
            public string[] dress;
            public float x, y, controllerX, controllerY;
            public double born = -1; // never spawned
        }

        class Input
        {
            public string kind = "controller";
            public int userId, separate, shot;
            public float controllerX, controllerY;
        }

        // interval: ms between frames (a client's "interval" wins); mapSize: GroupManager's "mapsize".
        public Server(double time = 300, int interval = 30, float mapSize = 50)
        {
            (this.time, this.interval, this.mapSize) = (time, interval, mapSize);
        }

        double Now => clock.Elapsed.TotalSeconds;

        // Port 0 takes a free one.
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            clock.Start();
            Run(Ticks);
            Run(() =>
            {
                while (!Ended.IsSet)
                {
                    var c = new Client { tcp = listener.AcceptTcpClient() };
                    Run(() => Read(c));
                }
            });
        }

        public void Stop()
        {
            lock (clients)
            {
                Ended.Set();
                listener.Stop();
                clients.ForEach(c => c.tcp.Close());
            }
        }

        static void Run(Action a) => new Thread(() => Quiet(a)) { IsBackground = true }.Start();

        // A closed socket ends quietly.
        static void Quiet(Action a)
        {
            try
            {
                a();
            }
            catch (Exception)
            {
            }
        }

        void Ticks()
        {
            for (double next = interval; !Ended.IsSet; next += interval)
            {
                Thread.Sleep(Math.Max(0, (int)(next - Now * 1000)));
                lock (clients)
                {
                    if (Now >= time)
                    {
                        Console.WriteLine("battle " + BattleId + " ended");
                        clients.ForEach(c => Write(c, new { op = "end" }));
                        Stop();
                        return;
                    }
                    foreach (Client c in clients)
                    {
                        c.next.AddRange(inputs);
                        Write(c, new { op = "frame", frame = ++c.frame, data = c.next });
                        c.next.Clear();
                    }
                    inputs.Clear();
                }
            }
        }

        void Read(Client c)
        {
            Quiet(() =>
            {
                var reader = new StreamReader(c.tcp.GetStream(), Encoding.UTF8);
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    JsonElement m = JsonDocument.Parse(line).RootElement;
                    lock (clients)
                    {
                        Handle(c, m, m.GetProperty("op").GetString());
                    }
                }
            });
            lock (clients)
            {
                c.tcp.Close();
                if (clients.Remove(c))
                {
                    Console.WriteLine("user " + c.userId + " left");
                    clients.ForEach(o => Write(o, new { op = "logout", c.userId }));
                }
            }
        }

        void Handle(Client c, JsonElement m, string op)
        {
            if (op == "connect")
            {
                c.userId = m.GetProperty("userId").GetInt32();
                string token = m.GetProperty("token").GetString() ?? "";
                interval = Math.Max(1, m.GetProperty("interval").GetInt32());
                Console.WriteLine($"user {c.userId} joined (token {token}, watch {m.GetProperty("watchID")})");
                if (!players.TryGetValue(c.userId, out Player p))
                {
                    // The stand-in's accounts: the token is "name" or "name:league".
                    string[] account = token.Split(':', 2);
                    players[c.userId] = p = new Player
                    {
                        userId = c.userId, userName = account[0].Length > 0 ? account[0] : "player" + c.userId,
                        leagueId = account.Length > 1 ? account[1] : null, dress = Dresses[Math.Abs(c.userId % Dresses.Length)],
                    };
                }
                clients.Add(c);
                // The first frame: the map, and the players in the battle (its own on a rejoin).
                c.next.Add(new { kind = "eat", data = Enumerable.Range(1, 300).Select(i => Item(i, 0.95f, 1 + i % 3)) });
                c.next.Add(new { kind = "whoose", data = Enumerable.Range(1001, 8).Select(i => Item(i, 0.7f, 10)) });
                c.next.AddRange(players.Values.Where(o => o.born >= 0 && clients.Any(k => k.userId == o.userId)).Select(Info));
                if (p.born >= 0)
                {
                    Tell(c, Info(p));
                }
                Write(c, new { op = "welcome", battleId = BattleId, time = time - Now });
            }
            else if (op == "login" || op == "relife")
            {
                if (op == "login")
                {
                    Write(c, new { op = "login" });
                }
                // A new life at the next spawn point, told to everyone.
                Player p = players[c.userId];
                (p.x, p.y) = Spread(spawns++, mapSize * 0.8f);
                p.born = Now;
                Tell(null, new { kind = "newPlayer", data = new[] { Info(p) } });
            }
            else if (op == "input")
            {
                Input input = inputs.FirstOrDefault(i => i.userId == c.userId);
                if (input == null)
                {
                    inputs.Add(input = new Input { userId = c.userId });
                }
                // The last direction; a press within the interval is kept.
                Player p = players[c.userId];
                input.controllerX = p.controllerX = m.GetProperty("controllerX").GetSingle();
                input.controllerY = p.controllerY = m.GetProperty("controllerY").GetSingle();
                input.separate |= m.GetProperty("separate").GetInt32();
                input.shot |= m.GetProperty("shot").GetInt32();
            }
        }

        void Tell(Client except, object news) => clients.Where(o => o != except).ToList().ForEach(o => o.next.Add(news));

        // A player as it (re)appeared, both a ReceivePlayerInfo (one part, speeds and angle 0) and a
        // NewPlayerInfo (which skips kind, controller and players).
        object Info(Player p) => new
        {
            kind = "player", p.userId, p.controllerX, p.controllerY, p.leagueId, p.userName, area = "local",
            dress1 = p.dress[0], dress2 = p.dress[1], dress3 = p.dress[2], dress4 = p.dress[3],
            lifeTime = (float)(Now - p.born), size = PlayerSize, positionX = p.x, positionY = p.y,
            players = new[] { new { id = 1, size = PlayerSize, positionX = p.x, positionY = p.y } },
        };

        object Item(int id, float spread, float size)
        {
            var (x, y) = Spread(id, mapSize * spread);
            return new { id, size, positionX = x, positionY = y, speedX = 0f, speedY = 0f, baseSize = size };
        }

        // Point n of a low-discrepancy sequence over [-r, r]^2: fixed and evenly spread.
        static (float, float) Spread(int n, float r) =>
            ((float)(((0.5 + n * 0.7548776662) % 1 * 2 - 1) * r), (float)(((0.5 + n * 0.5698402910) % 1 * 2 - 1) * r));

        void Write(Client c, object message)
        {
            Quiet(() => c.tcp.GetStream().Write(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message, Json) + "\n")));
        }
    }
}
