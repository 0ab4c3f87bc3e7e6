/*
 * Runs the Lua chat code against the in-memory YunVa service. Reset clears Host, Yaya's static
 * flags and the loaded chat modules; the constructor then requires main again and records every
 * listened chat and YVT event as a space-joined line in the Lua list log. Tests drive Yaya from
 * Lua, act as other users through YunVaService.Login handles, and advance 0.1 s frames with Steps.
 * The service queues its replies and notifications, so they arrive only on those steps. Checks
 * read Chat's message lists, the log and the failure tips under UIMain.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using YunvaIM;

// Voice chat through Yaya from Lua with the chat table main assigns; Bob and Cy are other YunVa users.
public class ChatTests
{
    public ChatTests()
    {
        Reset();
        // Tips looks this object up by name and counts the failure texts under it.
        new GameObject { name = "UIMain" };
        // Each log entry is the event name followed by its arguments through tostring, e.g.
        // 'ChatJoined room1'. Bodies joins the body of each message in a list, with nil giving an
        // empty string, and sorts them first when s is true: bodies 'hi' and '$login' give
        // '$login,hi'.
        Lua("require 'main' log = {} " +
            "for e in ('ChatJoined ChatLeft ChatNetState ChatReconnected ChatHistory ChatPrivateMessage YVTinitComplete YVTonLoginResp YVTonMicResp'):gmatch('%S+') do " +
            "EventManager.AddListener(e, function(...) local t = {e} for _, v in ipairs({...}) do t[#t + 1] = tostring(v) end log[#log + 1] = table.concat(t, ' ') end) end " +
            "function Bodies(l, s) local t = {} for _, m in ipairs(l or {}) do t[#t + 1] = m.body end if s then table.sort(t) end return table.concat(t, ',') end");
    }

    // A fresh start: Yaya's statics and the chat scripts as in a new process.
    internal static void Reset()
    {
        Host.Reset();
        Yaya.isLogin = Yaya.isRecording = Yaya.isPlaying = Yaya.isConnecting = Yaya.isYVTInitComplete = Yaya.isYVTLogin = false;
        // Clearing package.loaded makes the next require run these scripts again instead of
        // returning the cached tables.
        Lua("for k in ('main Chat Util EventManager'):gmatch('%S+') do package.loaded[k] = nil end");
    }

    internal static object Lua(string code) => SparkLua.G.doString(code);
    static string Log => (string)Lua("return table.concat(log, ';')");
    /// <summary>
    /// The flag is written as 1 == 1 or 0 == 1 so that Lua gets a boolean: Room("room1", true) runs
    /// return Bodies(Chat.channels['room1'], 1 == 1).
    /// </summary>
    static string Room(string room, bool sort = false) => (string)Lua($"return Bodies(Chat.channels['{room}'], {(sort ? 1 : 0)} == 1)");
    static string Private(string id) => (string)Lua($"return Bodies(Chat.private['{id}'], true)");
    static int Tips() => GameObject.Find("UIMain").GetComponentsInChildren<UnityEngine.UI.Text>().Count(t => t.text == "Network connection failure");
    /// <summary>
    /// Login returns the same user for uid 8 on every call, so Bob keeps one YunVa id. His message
    /// is stored only if he joined room1 first; otherwise the service answers 1008.
    /// </summary>
    static void Bob(string text) => YunVaService.Login("8", "Bob").SendChannelText("room1", text, "8|Bob");

    internal static void Steps(int n)
    {
        // Ten steps make one second of frame time.
        for (int i = 0; i < n; i++) Host.Step(0.1f);
    }

    static void LoginAnn()
    {
        YunVaService.Login("8", "Bob").LoginChannel("room1");
        Lua("Yaya.Login('7', 'Ann', {}, function() Yaya.LoginChannel('room1', 1, '7|Ann') end)");
        // The login and channel-login replies are queued for later frames, so three frames let
        // them come through.
        Steps(3);
    }

    [Fact]
    public void LoginAndChannelLogin()
    {
        // Dropping the network before any login sends no net-state notice, since no SDK user
        // exists yet; the log below starts without ChatNetState 0.
        YunVaService.Disconnect();
        Lua("ok = 0 Yaya.Login('7', 'Ann', {}, function() ok = ok + 1 end)");
        Steps(3);
        Assert.False(Yaya.isLogin);
        YunVaService.Reconnect();
        Steps(2);
        Assert.False(Yaya.isLogin); // the retry waits a second
        Steps(10);
        Assert.True(Yaya.isLogin);
        Assert.Equal(1.0, Lua("return ok")); // the retry keeps onSuccess
        Lua("Yaya.Login('7', 'Ann', {}, function() ok = ok + 1 end)");
        // A login made while already logged in completes within one frame and still calls
        // onSuccess.
        Steps(1);
        Assert.Equal(2.0, Lua("return ok"));

        YunVaService.Login("8", "Bob").LoginChannel("room1");
        // Sent before Ann joins, 'before' reaches only the channel history.
        Bob("before");
        Lua("Yaya.LoginChannel('room1', 1, '7|Ann')");
        Steps(2);
        // The first channel login shows only Ann's own $login; no history has been fetched yet.
        Assert.Equal("$login", Room("room1"));
        Bob("hi");
        Steps(1);
        Lua("Yaya.LoginChannel('room1', 1, '7|Ann', 'reLogin')");
        Steps(3);
        // The reLogin join adds a second $login and brings in the history with 'before' and 'hi'.
        // Sorting keeps the check independent of the merge order.
        Assert.Equal("$login,$login,before,hi", Room("room1", true));
        // Two channel logins give one ChatJoined and one ChatHistory.
        Assert.Equal("YVTinitComplete;ChatNetState 1;ChatNetState 1;ChatJoined room1;ChatHistory room1", Log);
    }

    [Fact]
    public void TextNetStateAndLogout()
    {
        // Sending before login puts up one failure tip.
        Lua("Yaya.SendChannelTextMessage('early', 'room1', '7|Ann')");
        Assert.Equal(1, Tips());
        LoginAnn();
        Lua("Yaya.SendChannelTextMessage('hello', 'room1', '7|Ann')");
        Bob("hey");
        Steps(1);
        // Out of the channel (1008): ReconnectChannel rejoins without $login; the message is lost.
        Lua("Yaya.LogoutChannel('room1', '7|Ann', true)");
        Steps(1);
        Lua("Yaya.SendChannelTextMessage('lost', 'room1', '7|Ann')");
        Steps(2);
        Bob("back");
        Steps(1);
        Assert.Equal("$login,hello,hey,back", Room("room1"));

        // Disconnect empties Ann's channels on the service and notifies a disconnect, which is
        // logged as ChatNetState 0.
        YunVaService.Disconnect();
        Steps(1);
        Lua("Yaya.SendChannelTextMessage('offline', 'room1', '7|Ann')");
        Assert.Equal(2, Tips());
        YunVaService.Reconnect();
        // Two seconds of frames leave room for the client's reconnect and rejoin.
        Steps(20);
        Assert.Contains("ChatNetState 0;ChatNetState 1;ChatReconnected", Log);
        Bob("again");
        Steps(1);
        Lua("Yaya.LogoutChannel('room1', '7|Ann')");
        Steps(2);
        Bob("gone");
        Steps(1);
        Assert.EndsWith("ChatLeft room1", Log);
        // The second $login shows the rejoin after the network came back. 'gone' is missing
        // because Bob sent it after the logout.
        Assert.Equal("$login,hello,hey,back,$login,again,$logout", Room("room1"));
    }

    [Fact]
    public void VoiceRecordSendAndPlay()
    {
        LoginAnn();
        AudioListener.volume = 0.8f;
        Lua("Yaya.Record()");
        // Recording mutes the listener; sending the clip restores the earlier volume.
        Assert.Equal(0f, AudioListener.volume);
        Steps(15);
        Assert.True(Yaya.GetVolume() > 0);
        Lua("Yaya.SendChannelVoiceMessage('room1', '7|Ann')");
        Assert.Equal(0.8f, AudioListener.volume);
        Steps(2);
        // Index 2 is used because the first entry is the $login. Fifteen frames of 0.1 s gave a
        // 1500 ms clip.
        Assert.Equal(1500.0, Lua("local m = Chat.channels.room1[2] return m.type == 1 and m.duration"));
        var url = (string)Lua("return Chat.channels.room1[2].body");
        Lua($"played = 0 Yaya.Play('{url}', function() played = played + 1 end) Yaya.Record()");
        Assert.False(Yaya.isRecording); // not while playing
        Steps(14);
        Assert.True(Yaya.isPlaying);
        Steps(2);
        // Playback of the 1500 ms clip ends between 1.4 s and 1.6 s after it started.
        Assert.False(Yaya.isPlaying);
        Lua("Yaya.Record() Yaya.EndRecord() Yaya.Play('http://nowhere', function() played = played + 1 end)");
        Assert.Equal(0.8f, AudioListener.volume);
        Steps(1);
        // The unknown URL still calls its callback, which is the second call. The near-empty
        // recording added no message to the room.
        Assert.Equal(2.0, Lua("return played"));
        Assert.Equal("$login," + url, Room("room1"));
    }

    [Fact]
    public void PrivateMessagesAndCloudHistory()
    {
        var bob = YunVaService.Login("8", "Bob");
        YunVaService.Login("9", "Cy");
        LoginAnn();
        // Ann writes to Bob by YunVa id and to both Bob and Cy by uid.
        Lua($"Yaya.SendP2PTextMessage('{bob.yunvaId}', 'psst', '7|Ann') Yaya.SendP2PTextMessages({{'8', '9'}}, 'all', '7|Ann')");
        bob.SendP2PText("7", "yo", "8|Bob");
        Steps(4);
        // Only Bob's 'yo' arrives live; Ann's own messages appear once the cloud history is
        // requested.
        Assert.Equal("yo", Private("8"));
        Lua("Chat.RequestPrivateHistory('8')");
        Steps(3);
        Lua("Chat.RequestPrivateHistory('9')");
        Steps(3);
        Assert.Equal("all,psst,yo", Private("8"));
        Assert.Equal("all", Private("9"));
        Assert.Contains("ChatPrivateMessage 8", Log);
    }

    [Fact]
    public void RealTimeVoice()
    {
        Lua("Yaya.YVTlogin('r1')"); // before YVTinitComplete: ignored
        Steps(2);
        Lua("Yaya.YVTlogin('r1')");
        Steps(1);
        AudioListener.volume = 0.5f;
        Lua("Yaya.YVTmic(true, 'x')");
        Assert.Equal(0f, AudioListener.volume);
        Steps(1);
        Lua("Yaya.YVTmic(false, 'x')");
        Assert.Equal(0.5f, AudioListener.volume);
        Steps(1);
        Assert.True(Yaya.isYVTLogin);
        Lua("Yaya.YVTlogout()");
        Steps(1);
        Assert.False(Yaya.isYVTLogin);
        Lua("Yaya.YVTmic(true, 'x') Yaya.YVTDestroy() Yaya.YVTlogin('r2')");
        Steps(2);
        Assert.Equal(0.5f, AudioListener.volume);
        // Only the first login and the two mic answers are logged; the calls after YVTlogout raise
        // nothing.
        Assert.Matches(@"^YVTinitComplete;YVTonLoginResp \d+;YVTonMicResp 0 true;YVTonMicResp 0 false$", Log);
    }
}
