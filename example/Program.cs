// The host's part, playing Unity's role: builds the scene the first scene of the Unity project
// would hold, runs the frame loop in real time, runs each line typed on standard input as Lua in
// the game's state ("key Escape" presses Escape) and prints once a second what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using IxsaNex;
using UnityEngine;

/// <summary>
/// Main parses the command line into settings, builds the scene and drives the frames; RunLine and
/// PrintScreen are called from inside its loop.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var settings = new Dictionary<string, string>();
        var param = new Dictionary<string, string>();
        // Each "--name" takes the next argument as its value unless there is none or it starts
        // with "--", and then the value is "true". So "--offline --port 7000" gives offline=true
        // and port=7000, and "-5" after a name is read as a value. A repeated name keeps its last
        // value.
        for (int i = 0; i < args.Length; i++)
        {
            string key = args[i].TrimStart('-');
            bool flag = i + 1 >= args.Length || args[i + 1].StartsWith("--");
            string value = flag ? "true" : args[++i];
            // "--param a=b" adds key a with value b. The split happens at the first '=' only, so
            // "a=b=c" gives the value "b=c", and "--param a" gives an empty value.
            if (key == "param")
            {
                string[] pair = value.Split('=', 2);
                param[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }
            else
            {
                settings[key] = value;
            }
        }
        string Get(string key, string def) => settings.TryGetValue(key, out var v) ? v : def;

        Host.Reset();
        var camera = new GameObject { name = "Main Camera" };
        // The tag is what lets Camera.main in PrintScreen find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<FPS>();
        // PrintScreen looks UIMain up by name and reads its child Text components, and
        // UIFloatTip.Create parents tips under it, so the object must exist before any frame runs.
        new GameObject { name = "UIMain" };

        var main = new GameObject { name = "Main" }.AddComponent<IxsaNex.Main>();
        // Main.Update creates the GameWorld only when IsOffline is set or server is non-empty, so
        // without --offline or --server no battle starts.
        main.IsOffline = settings.ContainsKey("offline");
        main.server = Get("server", null);
        // int.Parse and float.Parse throw on text that is not a number, which ends the program
        // before the first frame.
        main.port = int.Parse(Get("port", "0"));
        main.userId = int.Parse(Get("user", "1"));
        main.token = Get("token", "");
        main.watchID = int.Parse(Get("watch", "0"));
        main.leagueId = Get("league", null);
        main.yyRoom = Get("room", "");
        main.isNewBattle = !settings.ContainsKey("rejoin");
        main.isMassProp = settings.ContainsKey("massprop");
        // When no --param is given, param stays null rather than holding an empty dictionary.
        main.param = param.Count > 0 ? param : null;
        // A value of 0 or less means the loop runs until a quit is requested.
        float seconds = float.Parse(Get("seconds", "0"));

        var lines = new ConcurrentQueue<string>();
        // Reading on a separate thread keeps the blocking ReadLine out of the frame loop. The
        // concurrent queue carries lines across the two threads, and IsBackground lets the process
        // exit while this thread still waits for input.
        var reader = new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l); }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, nextPrint = 1;
        while (!Host.quitRequested && (seconds <= 0 || Time.time < seconds))
        {
            // Queued lines run here on the loop thread, before the next step, so Lua never runs at
            // the same time as a frame.
            while (lines.TryDequeue(out string line))
            {
                RunLine(line.Trim());
            }
            double now = clock.Elapsed.TotalSeconds;
            // Each step gets the real time elapsed since the previous step; the first step gets
            // the time since the stopwatch started.
            Host.Step((float)(now - last));
            last = now;
            if (Time.time >= nextPrint)
            {
                // Advancing by one keeps the prints on whole seconds of game time. At Time.time
                // 2.3 with nextPrint 2 it prints once and then waits for 3.
                nextPrint += 1;
                PrintScreen();
            }
            // The sleep limits the loop to roughly 66 iterations a second at most.
            Thread.Sleep(15);
        }
        Console.WriteLine(Host.quitRequested ? "Application.Quit" : "time is up");
        return 0;
    }

    static void RunLine(string line)
    {
        if (line.Length == 0)
        {
            return;
        }
        // For "key Escape" the name after "key " is parsed as a KeyCode and pressed; nothing is
        // run as Lua.
        if (line.StartsWith("key "))
        {
            Host.PressKey(Enum.Parse<KeyCode>(line.Substring(4).Trim()));
            return;
        }
        try
        {
            object result = SparkLua.G.doString(line);
            // A nil result prints as "ok". A Lua error is printed, and the loop carries on.
            Console.WriteLine("lua> " + (result ?? "ok"));
        }
        catch (Exception e)
        {
            Console.WriteLine("lua error: " + e.Message);
        }
    }

    static void PrintScreen()
    {
        Camera cam = Camera.main;
        var p = cam.transform.position;
        // Active, visible balls are counted per concrete type name, giving for example "FoodBall
        // 12, PlayerBall 1".
        var balls = Host.objects.Select(o => o.GetComponent<GameBall>())
            .Where(b => b != null && b.gameObject.activeInHierarchy && b.visible)
            .GroupBy(b => b.GetType().Name).Select(g => g.Key + " " + g.Count());
        string line = string.Format("t={0:f0}s camera ({1:f1}, {2:f1}) size {3:f1} culling {4} | in view: {5}",
            Time.time, p.x, p.y, cam.orthographicSize, cam.cullingMask, string.Join(", ", balls));
        GameWorld world = GameWorld.instance;
        if (world != null && world.IsConnected())
        {
            // An exception from GetGroupSize is dropped, and this line is printed without the
            // size.
            try
            {
                line += string.Format(" | my size {0:f2}", world.GetGroupSize());
            }
            catch (Exception)
            {
            }
            if (world.net != null)
            {
                line += string.Format(" | time left {0:f0}s{1}", world.GetGameTime(), world.IsGameEnd() ? " (ended)" : "");
            }
        }
        // The Text components under UIMain include any float tips that are still showing.
        var tips = GameObject.Find("UIMain").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text);
        line += " | tips: [" + string.Join("; ", tips) + "] | gui: [" + string.Join("; ", Host.guiLabels) + "]";
        Console.WriteLine(line);
    }
}
