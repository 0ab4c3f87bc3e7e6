// Stand-in for the YunVa IM SDK's client API (YunvaIM), answered by YunVaService.
// Results: 0 ok, 1 failed (msg says why), 1008 not in the channel; a send not returning 0 has no callback.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using S = YunvaIM.YunVaService;

namespace YunvaIM
{
    /// <summary>
    /// Client API answered entirely by YunVaService, which holds the shared state: appId, the
    /// logged-in local user, uploaded voice urls with their durations, kept P2P messages and
    /// per-protocol listeners. YunVa_Init needs a non-empty path before YunVaOnLogin can succeed.
    /// Login reads nickname and uid from the tt JSON, resets the user's channels to the wildcard
    /// list, replies and then notifies a connected network state. Channel and P2P sends go through
    /// the local user. A successful voice send records its url, so YunVaImSDK playback can later
    /// find the clip's duration. Listeners for one protocol are combined into a single delegate.
    /// </summary>
    public static class EventListenerManager
    {
        public static void AddListener(ProtocolEnum protocol, Callback<object> callback)
        {
            S.listeners.TryGetValue(protocol, out Callback<object> old);
            S.listeners[protocol] = old + callback;
        }
    }

    public class YunVaImInterface
    {
        public static readonly YunVaImInterface instance = new();

        public void Create() { S.EnsureRunner(); }
    }

    public partial class YunVaImSDK
    {
        // New on reset (clears the device).
        public static YunVaImSDK instance { get; internal set; } = new();

        public int YunVa_Init(int context, uint appid, string path, bool isTest, bool oversea)
        {
            S.appId = string.IsNullOrEmpty(path) ? null : appid;
            return S.appId == null ? 1 : 0;
        }

        public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readstatus,
            Action<ImThirdLoginResp> response, Action<ImChannelLoginResp> channelResponse)
        {
            Match m = Regex.Match(tt ?? "", "^{\"nickname\":\"(.*)\",\"uid\":\"(.*)\"}$");
            string err = S.appId == null ? "not initialised" : !S.connected ? "no network" : m.Groups[2].Value == "" ? "bad tt " + tt : null;
            if (err != null)
            {
                S.Reply(response, new ImThirdLoginResp { result = 1, msg = err });
                return;
            }
            YunVaUser u = S.local = S.Login(m.Groups[2].Value, m.Groups[1].Value);
            u.channels.Clear();
            u.channels.UnionWith(wildCard ?? new string[0]);
            S.Reply(response, new ImThirdLoginResp { userId = u.yunvaId, nickName = u.nickname });
            S.Reply(channelResponse, new ImChannelLoginResp());
            S.Notify(ProtocolEnum.IM_NET_STATE_NOTIFY, new ImNetStateNotify { netState = YvNet.YvNetConnect });
        }

        public void YunVaLogOut()
        {
            S.local?.channels.Clear();
            S.local = null;
        }

        public void YunVaGetThirdBindInfo(int appId, string uid, Action<ImGetThirdBindInfoResp> response)
        {
            YunVaUser u = S.Find(uid, true);
            string err = !S.online ? "not logged in" : (uint)appId != S.appId ? "wrong appid" : u == null ? "unknown uid " + uid : null;
            S.Reply(response, new ImGetThirdBindInfoResp { result = Code(err), msg = err, yunvaId = u?.yunvaId.ToString() });
        }

        static int Code(string err) { return err == null ? 0 : 1; }

        static ImChannelMotifyResp Motify(string err) { return new ImChannelMotifyResp { result = Code(err), msg = err }; }

        public void LoginChannel(int type, string wildcard, Action<ImChannelMotifyResp> response)
        {
            if (S.online)
            {
                S.local.channels.Add(wildcard);
            }
            S.Reply(response, Motify(S.online ? null : "not logged in"));
        }

        public void LogoutChannel(int type, string wildcard, Action<ImChannelMotifyResp> response)
        {
            S.Reply(response, Motify(S.online && S.local.channels.Remove(wildcard) ? null : "not in " + wildcard));
        }

        public int SendChannelTextMessage(string text, string wildcard, Action<ImChannelSendMsgResp> response, string expand, string flag)
        {
            int r = S.local?.Send(wildcard, 2, text, 0, expand) ?? 1;
            S.Reply(r == 0 ? response : null, new ImChannelSendMsgResp());
            return r;
        }

        // Uploads the file (the url is remembered), sends the url.
        public int SendChannelVoiceMessage(string voiceFilePath, int voiceDurationTime, string wildcard, string text,
            Action<ImChannelSendMsgResp> response, string expand, string flag)
        {
            string url = File.Exists(voiceFilePath) ? "http://voice.yunva.invalid/" + S.voices.Count + ".amr" : null;
            int r = url == null ? 1 : S.local?.Send(wildcard, 1, url, voiceDurationTime, expand) ?? 1;
            if (r == 0)
            {
                S.voices[url] = voiceDurationTime;
            }
            S.Reply(r == 0 ? response : null, new ImChannelSendMsgResp { url = url, voiceDurationTime = voiceDurationTime });
            return r;
        }

        public void getChannelHistoryMsg(int index, int count, string wildcard, Action<ImChannelHistoryMsgResp> response)
        {
            S.Reply(S.online ? response : null, new ImChannelHistoryMsgResp { channelHisList = S.Page(S.History(wildcard), index, count) });
        }

        // userId: the receiver's YunVa id.
        public int SendP2PTextMessage(string userId, string text, Action<ImChatFriendResp> response, string flag, string ext)
        {
            YunVaUser to = S.Find(userId, false);
            if (S.online)
            {
                to?.Receive(S.local, text, ext);
                S.Reply(response, new ImChatFriendResp { result = to == null ? 1 : 0, msg = to == null ? "unknown " + userId : null });
            }
            return S.online ? 0 : 1;
        }

        // The kept messages between this user and id come as a notify.
        public void cloudMsgRequest(string source, string id, int index, int count, Action<ImCloudMsgLimitResp> response)
        {
            string err = !S.online ? "not logged in" : source != "P2P" ? "unknown source " + source : null;
            S.Reply(response, new ImCloudMsgLimitResp { results = Code(err), msgs = err });
            if (err == null)
            {
                var kept = S.cloud.Where(k => (k.to == S.local ? k.from : k.from == S.local ? k.to : null)?.yunvaId.ToString() == id)
                    .Select(k => k.msg).ToList();
                S.Notify(ProtocolEnum.IM_CLOUDMSG_LIMIT_NOTIFY, new ImCloudmsgLimitNotify { source = source, p2pId = id,
                    count = kept.Count, pacektList = S.Page(kept, index, count) });
            }
        }
    }
}
