// Stand-in for the YunVa IM cloud service: users, channels, history, cloud messages and voice clips kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static YunvaIM.ProtocolEnum;
using S = YunvaIM.YunVaService;

namespace YunvaIM
{
    // A user: the SDK's own is S.local; tests act as others through these handles.
    public class YunVaUser
    {
        public readonly uint yunvaId;
        public readonly string uid;
        public string nickname;
        internal readonly HashSet<string> channels = new();

        internal YunVaUser(uint id, string uid) { yunvaId = id; this.uid = uid; }

        public void LoginChannel(string channel) { channels.Add(channel); }

        public int SendChannelText(string channel, string text, string ext = "") { return Send(channel, 2, text, 0, ext); }

        internal int Send(string channel, int type, string body, int duration, string ext)
        {
            if (this == S.local && !S.connected)
            {
                return 1;
            }
            if (!channels.Contains(channel))
            {
                return 1008;
            }
            S.History(channel).Add(new HistoryMsgInfo { messageType = type, messageBody = body, ext1 = ext,
                voiceDuration = duration, ctime = S.Now().ToString("yyyy-MM-dd HH:mm:ss") });
            if (this != S.local && S.online && S.local.channels.Contains(channel))
            {
                S.Notify(IM_CHANNEL_MESSAGE_NOTIFY, new ImChannelMessageNotify { wildcard = channel, messageType = type,
                    messageBody = body, voiceDuration = duration, ext1 = ext });
            }
            return 0;
        }

        // to: a uid or a YunVa id; false when no such user.
        public bool SendP2PText(string to, string text, string ext = "")
        {
            YunVaUser u = S.Find(to, true) ?? S.Find(to, false);
            u?.Receive(this, text, ext);
            return u != null;
        }

        internal void Receive(YunVaUser from, string text, string ext)
        {
            var msg = new P2PChatMsg { type = 2, data = text, ext1 = ext,
                sendTime = (int)new DateTimeOffset(S.Now()).ToUnixTimeSeconds() };
            S.cloud.Add((from, this, msg));
            if (this == S.local && S.connected)
            {
                S.Notify(IM_CHAT_FRIEND_NOTIFY, new ImChatFriendNotify { chatMsg = msg });
            }
        }
    }

    public static class YunVaService
    {
        internal class Runner : MonoBehaviour { void Update() { Tick(); } }

        internal static readonly Dictionary<ProtocolEnum, Callback<object>> listeners = new();
        static readonly List<YunVaUser> users = new();
        static readonly Dictionary<string, List<HistoryMsgInfo>> history = new();
        internal static readonly List<(YunVaUser from, YunVaUser to, P2PChatMsg msg)> cloud = new();
        internal static readonly Dictionary<string, int> voices = new();
        static readonly Queue<Action> queue = new();
        internal static YunVaUser local;
        internal static bool connected = true;
        internal static uint? appId;
        static DateTime origin;
        static Runner runner;

        static YunVaService() { Host.onReset += Clear; }

        static void Clear()
        {
            listeners.Clear(); users.Clear(); history.Clear(); cloud.Clear(); voices.Clear(); queue.Clear();
            local = null; connected = true; appId = null; origin = default; runner = null;
            YunVaImSDK.instance = new();
        }

        // Logs in; a uid keeps its YunVa id.
        public static YunVaUser Login(string uid, string nickname)
        {
            YunVaUser u = Find(uid, true);
            if (u == null)
            {
                users.Add(u = new YunVaUser((uint)(100001 + users.Count), uid));
            }
            u.nickname = nickname;
            return u;
        }

        // The SDK user's network: dropping it leaves the channels.
        public static void Disconnect()
        {
            if (connected && local != null)
            {
                local.channels.Clear();
                Notify(IM_NET_STATE_NOTIFY, new ImNetStateNotify { netState = YvNet.YvNetDisconnect });
            }
            connected = false;
        }

        public static void Reconnect()
        {
            if (!connected && local != null)
            {
                Notify(IM_NET_STATE_NOTIFY, new ImNetStateNotify { netState = YvNet.YvNetConnect });
                Notify(IM_RECONNECTION_NOTIFY, new ImReconnectionNotify { userid = local.yunvaId });
            }
            connected = true;
        }

        internal static bool online => local != null && connected;

        internal static YunVaUser Find(string key, bool byUid) => users.FirstOrDefault(u => key == (byUid ? u.uid : u.yunvaId.ToString()));

        // Wall clock when first asked, then frame time.
        internal static DateTime Now() => (origin == default ? origin = DateTime.Now.AddSeconds(-Time.time) : origin).AddSeconds(Time.time);

        internal static List<HistoryMsgInfo> History(string channel)
        {
            return history.TryGetValue(channel, out List<HistoryMsgInfo> list) ? list : history[channel] = new();
        }

        // From index: newest first for a negative count, else oldest first.
        internal static List<object> Page<T>(List<T> all, int index, int count) =>
            (count < 0 ? Enumerable.Reverse(all) : all).Skip(index).Take(Math.Abs(count)).Cast<object>().ToList();

        internal static void Reply<T>(Action<T> callback, T resp)
        {
            if (callback != null)
            {
                queue.Enqueue(() => callback(resp));
                EnsureRunner();
            }
        }

        internal static void Notify(ProtocolEnum protocol, object data) { Reply(d => Fire(protocol, d), data); }

        internal static void Fire(ProtocolEnum protocol, object data)
        {
            listeners.TryGetValue(protocol, out Callback<object> cb);
            cb?.Invoke(data);
        }

        internal static void EnsureRunner()
        {
            if (runner == null)
            {
                runner = new GameObject("YunVaRunner").AddComponent<Runner>();
            }
        }

        // What this queues comes next frame.
        static void Tick()
        {
            for (int n = queue.Count; n > 0 && queue.Count > 0; n--)
            {
                queue.Dequeue()();
            }
            YunVaImSDK.instance.TickDevice();
        }
    }
}
