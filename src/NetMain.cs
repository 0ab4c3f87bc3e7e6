using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;

/// <summary>
/// The battle's connection: a TCP client speaking one JSON object a line. A reader thread only
/// queues the lines; Update handles them on the main thread and queues the frames for GameWorld.
/// Client: connect {userId, token, watchID, interval}, input {frame, controller, separate, shot},
/// login, relife. Server: welcome {battleId, time}, login, frame {frame, data}, logout {userId}, end.
/// </summary>
public class NetMain : MonoBehaviour
{
    public static long battleId;

    // Milliseconds between the server's frames, asked for with the connection.
    public int netInterval = 30;
    public int userId;
    public string serverHost;
    public int serverPort;
    public string token;
    public int watchID;

    public SendPlayerInfo sendInfo = new SendPlayerInfo();

    public List<ReceiveGroup> receiveInfos = new List<ReceiveGroup>();
    public int receiveInfoCount;
    public List<int> logoutUsers = new List<int>();

    // The last frame number received; frames are numbered from 1 for each connection.
    public uint curFrame;
    // Frames GameWorld stays behind to absorb late frames: frameInterval plus the adaptive
    // cacheFrame; skipFrame more before it catches up several steps at once.
    public uint cacheFrame;
    public uint frameInterval = 2;
    public uint skipFrame = 3;

    public bool logined;
    public bool connected;
    public bool disconnected;
    public bool isGameEnd;
    public Action ReLoginAction;

    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    private TcpClient client;
    private volatile bool opened;
    private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
    private double gameTime;
    private float gameTimeAt;

    private class Message
    {
        public string op;
        public long battleId;
        public double time;
        public uint frame;
        public ReceiveInfo[] data;
        public int userId;
    }

    void Start()
    {
        TcpClient c = client = new TcpClient();
        string host = serverHost;
        int port = serverPort;
        new Thread(() =>
        {
            try
            {
                c.Connect(host, port);
                opened = true;
                var reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    lines.Enqueue(line);
                }
            }
            catch (Exception)
            {
            }
            lines.Enqueue(null); // the connection is gone
        }) { IsBackground = true }.Start();
    }

    void Update()
    {
        if (!connected && opened && !disconnected)
        {
            connected = true;
            Send(new { op = "connect", userId, token, watchID, interval = netInterval });
        }
        while (!disconnected && lines.TryDequeue(out string line))
        {
            if (line == null)
            {
                Debug.Log("NetMain: connection to " + serverHost + ":" + serverPort + " lost");
                Disconnect();
                break;
            }
            Receive(JsonSerializer.Deserialize<Message>(line, options));
        }
    }

    void Receive(Message m)
    {
        switch (m.op)
        {
            case "welcome":
                battleId = m.battleId;
                gameTime = m.time;
                gameTimeAt = Time.realtimeSinceStartup;
                logined = true;
                break;
            case "login":
                if (ReLoginAction != null)
                {
                    ReLoginAction();
                }
                break;
            case "frame":
                receiveInfos.Add(new ReceiveGroup { frame = m.frame, data = m.data ?? new ReceiveInfo[0] });
                receiveInfoCount++;
                curFrame = m.frame;
                break;
            case "logout":
                logoutUsers.Add(m.userId);
                break;
            case "end":
                isGameEnd = true;
                break;
        }
    }

    void Send(object message)
    {
        if (!connected)
        {
            return;
        }
        try
        {
            client.GetStream().Write(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message, options) + "\n"));
        }
        catch (Exception)
        {
            Disconnect();
        }
    }

    // The input of this step; the separate and shot presses go once.
    public void SendInfo(uint frame)
    {
        SendPlayerInfo s = sendInfo;
        Send(new { op = "input", frame, s.userId, s.controllerX, s.controllerY, s.separate, s.shot });
        s.separate = 0;
        s.shot = 0;
    }

    // Joins the battle as a new player; the server's answer calls ReLoginAction.
    public void SendLogin()
    {
        Send(new { op = "login" });
    }

    public void SendReLife()
    {
        Send(new { op = "relife" });
    }

    // Seconds left in the battle, 0 at its end.
    public double GetGameTime()
    {
        if (!logined || isGameEnd)
        {
            return 0;
        }
        return Math.Max(0, gameTime - (Time.realtimeSinceStartup - gameTimeAt));
    }

    public void Disconnect()
    {
        connected = false;
        disconnected = true;
        if (client != null)
        {
            client.Close();
        }
    }

    void OnDestroy()
    {
        if (client != null)
        {
            client.Close();
        }
    }
}
