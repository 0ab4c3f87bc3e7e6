/*
 * Bridges a voice and text IM SDK and a separate real-time voice service, reached through Spark
 * SDK calls, to Lua through static methods. Start must run first: it registers the notification
 * handlers, initialises the SDK and sets isInit, which Login checks. A successful account login
 * sets isLogin, which recording, playback, messaging and channel calls require. Notifications and
 * send confirmations are passed to functions looked up on the lua table, so lua must be set before
 * any of them fire. Real-time voice ops arrive as strings at
 * OnSparkSDKReceiveUnhandledMessageDelegate, which sets the isYVTInitComplete and isYVTLogin flags
 * that gate the YVT methods.
 */
using System;
using System.Collections;
using UnityEngine;
using YunvaIM;
using SLua;
using UnityEngine.UI;

[CustomLuaClassAttribute]
public class Yaya {
	public static string TESTSITE = "http://plugin.yunva.com/";
    public static string RELEASESITE = "http://f.aiwaya.cn/";
	/// <summary>
	/// Passed to SDK initialisation and, cast to int, to every bind-info lookup that maps an app
	/// user id to an SDK id.
	/// </summary>
	public static uint APPID = 0;
    
	public static bool debug = false;
	private static bool isOverSeas = true;
    /// <summary>
    /// Record, EndRecord and Play check isRecording and isPlaying so that a recording and a
    /// playback never start together.
    /// </summary>
    public static bool isRecording = false;
    public static bool isPlaying = false;
    public static bool isLogin = false;
    public static bool isInit = false;
    /// <summary>
    /// Every Lua callback is fetched from this table by name and called with the table itself as
    /// its first argument, as a method call would be.
    /// </summary>
    public static LuaTable lua = null;
	private static YunvaIM.Yvimspeech_language lang = YunvaIM.Yvimspeech_language.im_speech_zn;
	private static int langIndex = 1;
    private static YunvaIM.yvimspeech_outlanguage outLang;
    private static ImThirdLoginResp logData;
    /// <summary>
    /// When set, Mylog appends its text here. When null, Mylog writes nothing anywhere.
    /// </summary>
    public static Text log = null;

    /// <summary>
    /// Last recording volume scaled to a fraction. For example, a v_volume of 45 is stored as 0.45.
    /// </summary>
    private static float curVolume = 0;
    public static string record_url = "";

    public static bool isYVTInitComplete = false;
    public static bool isYVTLogin = false;

    private static AudioClip clip = null;

    private static int randStrCount = 0;

    /// <summary>
    /// Set by YVTlogin and read only by the log line for the login response.
    /// </summary>
    private static int YVTmode = 1;

    /// <summary>
    /// Updated by NetStateNotify. Voice and text channel sends refuse to run and show a tip while
    /// it is false.
    /// </summary>
    public static bool isConnecting = false;

    public static void Start() {
        // Handlers are registered before the SDK is initialised. Each one casts its payload with
        // "as", so a payload of another type ends in a null dereference.
        EventListenerManager.AddListener(ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, new Callback<object>(ImRecordVolume));
        EventListenerManager.AddListener(ProtocolEnum.IM_CHAT_FRIEND_NOTIFY, new Callback<object>(OnP2PMessageNotify));
        EventListenerManager.AddListener(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, new Callback<object>(OnChannelMessageNotify));
		EventListenerManager.AddListener(ProtocolEnum.IM_NET_STATE_NOTIFY, new Callback<object>(NetStateNotify));
		EventListenerManager.AddListener(ProtocolEnum.IM_CLOUDMSG_LIMIT_NOTIFY, new Callback<object>(OnCloudmsgLimitNotify));
		EventListenerManager.AddListener(ProtocolEnum.IM_RECONNECTION_NOTIFY, new Callback<object>(OnReconnectionNotify));
       
        Mylog("-----初始化Yaya");
        // A return value of 0 is the only success case. On any other value isInit stays false, and
        // Login and Logout become no-ops.
        int ret = YunVaImSDK.instance.YunVa_Init(0, APPID, Application.persistentDataPath, Yaya.debug, Yaya.isOverSeas);
        if (ret == 0) {
            Mylog("-----初始化成功");
            YunVaImInterface.instance.Create();
            isInit = true;
        } else {
            Mylog("-----初始化失败");
        }

        // The handler is attached before YVTgetInstance is called, so the "YVTinitComplete" reply
        // goes through the switch in the handler.
        Spark.External.SparkSDK.onReceiveUnhandledMessage += OnSparkSDKReceiveUnhandledMessageDelegate;
        Spark.External.SparkSDKUtil.Call("YVTgetInstance");


    }

    /// <summary>
    /// Game audio is switched off through this Lua function while recording or while the real-time
    /// mic is open, and switched back on afterwards.
    /// </summary>
    private static void SetAudioEnabled(bool v) {

        SparkLua.G.getFunction("Util.SetAudioEnabled").call(v);
        
    }

    public delegate void ImRcordVolumeDelegate(int volume, string ext);

	private static void ImRecordVolume(object data) {
        ImRecordVolumeNotify resp = data as ImRecordVolumeNotify;
        curVolume = resp.v_volume / 100f;
		Debug.Log("-----录音音量:" + curVolume);
    }

	/// <summary>
	/// Returns 0 until the first volume notification arrives. After that it keeps the last reported
	/// value, even after recording stops.
	/// </summary>
	public static float GetVolume() {
		return curVolume;
	}

	private static void OnP2PMessageNotify(object data) {
		ImChatFriendNotify resp = data as ImChatFriendNotify;
		(lua["ReceiveP2PMessage"] as LuaFunction).call(lua, resp.chatMsg.type, resp.chatMsg.data, resp.chatMsg.ext1);
	}

	/// <summary>
	/// The message's wildcard is passed to Lua as the first argument, in the same place where the
	/// send paths pass roomId to ReceiveMessage.
	/// </summary>
	private static void OnChannelMessageNotify(object data) {
        
		ImChannelMessageNotify resp = data as ImChannelMessageNotify;
        
		(Yaya.lua["ReceiveMessage"] as LuaFunction).call(Yaya.lua, resp.wildcard, resp.messageType, resp.messageBody, resp.voiceDuration, resp.ext1);
	}

    private static void NetStateNotify(object data) {
        ImNetStateNotify resp = data as ImNetStateNotify;
        // Only YvNetConnect counts as connected. Any other state also clears isLogin, so calls
        // gated on login stop until OnReconnectionNotify sets it again.
        isConnecting = resp.netState == YvNet.YvNetConnect;
        if (!isConnecting) {
            isLogin = false;
        }
        (lua["YaYaNetStateNotify"] as LuaFunction).call(lua, (int)resp.netState);

    }

	// 云娃历史消息
    private static void OnCloudmsgLimitNotify(object data){
         ImCloudmsgLimitNotify resp = data as ImCloudmsgLimitNotify;

         Debug.Log("source: " + resp.source);
         Debug.Log("好友云娃ID: " + resp.p2pId);
         Debug.Log("消息总数: " + resp.count);

		// Lua sequences start at 1, so entry i of the packet list is stored at key i+1. For
		// example, three messages fill keys 1, 2 and 3.
		LuaTable list = new LuaTable(SparkLua.G);
		for (int i = 0; i < resp.pacektList.Count; i++)
        {
			P2PChatMsg item = (P2PChatMsg)resp.pacektList[i];
			LuaTable msgItem = new LuaTable(SparkLua.G);
			msgItem["messageType"] = item.type;
			msgItem["msg"] = item.data;
			msgItem["ext"] = item.ext1;
			msgItem["ctime"] = item.sendTime; // 时间 挺有必要
			list[i+1] = msgItem;
        }
		(lua["AddP2PHistoryMessages"] as LuaFunction).call(lua, list);
    }

    // 断网重连成功  需要重新登录频道
    private static void OnReconnectionNotify(object data){
        ImReconnectionNotify resp = data as ImReconnectionNotify;
        Debug.Log("重连成功！ 用户ID： " + resp.userid);
        // Reconnection restores isLogin immediately, but the Lua hook runs only after the 1000
        // timeout passed to Spark.Scheduler.Timeout.
        isLogin = true;
        Spark.Scheduler.Timeout(delegate()
            {
                (lua["YaYaReconnectionNotify"] as LuaFunction).call(lua);
            }, 1000);
    }

    /// <summary>
    /// Does nothing until Start has initialised the SDK. A failed account login tries again a
    /// second later with the same onSuccess; onSuccess runs only after the channel login succeeds.
    /// </summary>
    public static void Login(string id, string username, string[] wildcard, LuaFunction onSuccess) {
        Debug.Log("Yaya isInit: " + isInit);
        if (!isInit)
        {
            return;
        }
        // Cleared before each attempt so that logData only ever holds the response from a
        // successful login.
        logData = null;
        // The doubled braces are escapes for literal braces. For example, username "a" and id "7"
        // give {"nickname":"a","uid":"7"}.
        var format = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}";
        var loginJson = string.Format(format, username, id);
        YunvaIM.YunVaImSDK.instance.YunVaOnLogin(loginJson, "100", wildcard, 0, delegate(ImThirdLoginResp resp) {
            if (resp.result == 0) {
                YunvaIM.YunVaImSDK.instance.RecordSetInfoReq(true);
                
                Mylog("-----打开录音音量...");
                Mylog(string.Format("-----登录Yaya成功，昵称:{0},用户ID:{1}", resp.nickName, resp.userId));
                isLogin = true;
                logData = resp;
            }else{
                // Retries keep using the same arguments and repeat every 1000 units until an
                // account login succeeds. Each retry checks isInit again.
                Spark.Scheduler.Timeout(() => Login(id, username, wildcard, onSuccess), 1000);
                Mylog(resp.result + string.Format("-----登录Yaya失败，错误消息：{0}", resp.msg));
            }
            
        }, delegate(ImChannelLoginResp resp1) {
            // This second delegate handles the channel login for the wildcard list. onSuccess is
            // null-checked, so Lua may omit it.
            if (resp1.result == 0) {
                
                if (onSuccess != null) {
                    onSuccess.call();
                }

                Mylog("-----频道登陆成功...");
            } else {

                Mylog("-----频道登陆失败...");
            }
        }
        );
    }

    public static void Logout() {

        if (!isInit)
        {
            return;
        }
        YunVaImSDK.instance.YunVaLogOut();
    }

    /// <summary>
    /// Needs an account login and no recording or playback in progress. Game audio is muted before
    /// the SDK starts writing the file.
    /// </summary>
    public static void Record() {

        if (isPlaying || !isLogin || isRecording)
        {   
            return;
        }
        SetAudioEnabled(false);
        // The file is named after the current local time in file-time ticks, so each call creates
        // a new .amr file under persistentDataPath.
        string fileName = string.Format("{0}/{1}.amr", Application.persistentDataPath, DateTime.Now.ToFileTime());

        YunVaImSDK.instance.RecordStartRequest(fileName, "");

        isRecording = true;
    }

    public static void EndRecord() {
        if (isPlaying || !isRecording || !Yaya.isLogin) {
            return;
        }
        SetAudioEnabled(true);
        isRecording = false;
        Mylog("-----结束录音:");

        // The null callback means the stopped recording is not sent anywhere.
        // SendChannelVoiceMessage is the path that stops a recording and sends it.
        YunVaImSDK.instance.RecordStopRequest(null);
    }

    /// <summary>
    /// Stops the current recording and sends it to roomId. It checks the connection state and login
    /// but not isRecording.
    /// </summary>
    public static void SendChannelVoiceMessage(string roomId, string expand)
    {
        if (!isConnecting || !isLogin) {
            IxsaNex.UIFloatTip.Create("Network connection failure");
            return;
        }

        SetAudioEnabled(true);
        isRecording = false;
        Mylog("-----结束录音:");

        YunVaImSDK.instance.RecordStopRequest(delegate (ImRecordStopResp data){
            // If the stop response has an empty path, nothing is logged and nothing is sent.
            if (!string.IsNullOrEmpty(data.strfilepath))
            {
                Mylog(string.Format("-----录音文件地址:{0},时间:{1}毫秒", data.strfilepath, data.time.ToString()));
                if (data.result == 0)
                {
                    Mylog("录音成功：" + data.strfilepath);
                    // The SDK returns the duration as time, which is cast to int. On confirmation,
                    // Lua's ReceiveMessage gets type 1 with the uploaded url in place of text.
                    YunVaImSDK.instance.SendChannelVoiceMessage(data.strfilepath, (int)data.time, roomId, "", delegate (ImChannelSendMsgResp data2){
                        (Yaya.lua["ReceiveMessage"] as LuaFunction).call(Yaya.lua, roomId, 1, data2.url, data2.voiceDurationTime, expand);

                    }, expand, GetRandStr());
                }
                else
                {
                    Mylog("录音失败");
                }
            }
        });
    }

    public static void Play(string url, LuaFunction onComplete) {
        if (isRecording || !isLogin) {
            return;
        }
        // isPlaying is set before the request and cleared in the completion callback, on success
        // and failure alike, before onComplete runs.
        isPlaying = true;
        Mylog("-----播放录音:");
        Mylog("url:" + url);
        YunVaImSDK.instance.RecordStartPlayRequest("", url, "", delegate (ImRecordFinishPlayResp data){
            if (data.result == 0)
            {
                isPlaying = false;
                Mylog("succ");
            }
            else
            {
                isPlaying = false;
                Mylog("fail");
            }
            if (onComplete != null)
            {
                onComplete.call();
            }

        });
    }

    public static void StopPlay() {
        YunVaImSDK.instance.RecordStopPlayRequest();
    }

	public static string GetTimeStamp()
    {
        // Gives whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the double to
        // the nearest value, with ties going to even, so 1.5 seconds becomes "2".
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970,1,1,0,0,0,0)).TotalSeconds).ToString();
    }
    
    public static void SendP2PTextMessage(string userId, string msg, string expand) {
        
        if (!isLogin) {
            return;
        }
        
        YunVaImSDK.instance.SendP2PTextMessage(userId, msg, delegate(ImChatFriendResp data){
            Mylog("SendP2PTextMessage", data.result, data.msg);
        }, GetRandStr(), expand);
    }

    /// <summary>
    /// Starts a chain of sends at index 0. Each next send begins only inside the previous send's
    /// callback, so messages go out in array order with one in flight at a time.
    /// </summary>
    public static void SendP2PTextMessages(string[] userIds, string msg, string expand) {
        SendP2PTextMessagesFunc(userIds, msg, expand, 0);
    }

    private static void SendP2PTextMessagesFunc(string[] userIds, string msg, string expand, int index){
        if (!isLogin) {
            return;
        }

        // The app user id at index is first mapped to an SDK id. The send uses data.yunvaId, not
        // the id from the caller.
        YunVaImSDK.instance.YunVaGetThirdBindInfo((int)APPID, userIds[index], delegate(ImGetThirdBindInfoResp data) {
            if(data.result == 0){
                Debug.Log("转换ID成功！:");
                var result = YunVaImSDK.instance.SendP2PTextMessage(data.yunvaId, msg, delegate(ImChatFriendResp data2){

                    Mylog("SendP2PTextMessage:" + userIds[index], data2.result, data.msg);
                    // index is the parameter captured by the closure. It moves forward only when
                    // the send callback runs, and the chain ends after the last id.
                    index = index + 1;
                    if (index < userIds.Length) {
                        SendP2PTextMessagesFunc(userIds, msg, expand, index);
                    }
                }, GetRandStr(), expand);
                if (result == 0){
                    Debug.Log("私聊消息已发送");
                } else {
                    Debug.Log("私聊消息发送失败， p2PTextResult：" + result);
                }
            } else {
                Debug.Log("转换ID出错！:" + data.msg);
            }
        });
    }
    
	/// <summary>
	/// again selects the follow-up work. Null sends "$login" only, "reLogin" sends "$login" and
	/// fetches history, and any other value does neither.
	/// </summary>
	public static void LoginChannel(string roomId, int roomType, string expand, string again = null)
    {
        Debug.Log("LoginChannel -->>>> roomId == " + roomId);
        if (!isLogin) {
            return;
        }
        YunVaImSDK.instance.LoginChannel(roomType, roomId, delegate(ImChannelMotifyResp data) {
            if (data.result == 0)
            {
                Debug.Log("登录频道成功!");
                if (again == null || again == "reLogin") {
                    // 发送登录
                    var result = YunVaImSDK.instance.SendChannelTextMessage("$login", roomId, delegate(ImChannelSendMsgResp data2) {
                        if(data2.result == 0){
                            Debug.Log("$login 发送成功");
                            (lua["ReceiveMessage"] as LuaFunction).call(lua, roomId, 2, "$login", 0, expand);
                        } else {
                            Debug.Log("$login 发送失败: " + data2.result + ", " + data2.msg);
                        }
                    }, expand, GetRandStr());
                    if (result == 0){
                        Debug.Log("$login 发送返回成功");
                    } else {
                        Debug.Log("$login 发送返回失败， loginTextResult：" + result);
                    }
                }

                // 请求最新的历史消息
                if (again != null && again == "reLogin") {
                    // Uses index 0 and count -500 in place of the defaults 0 and -100.
                    GetChannelHistoryMsg(roomId, 0, -500);
                }
                

            }else{
                Debug.Log("登录频道失败！ msg: " + data.msg);
            }
        });
    }
	
    public static void LogoutChannel(string roomId, string expand, bool notSendText = false)
    {
        if (!isLogin) {
			return;
		}
        // When notSendText is true, the channel is left at once. Otherwise "$logout" is sent first
        // and the logout runs in its callback, whatever the send result.
        if (notSendText) {
            YunVaImSDK.instance.LogoutChannel(1, roomId, delegate(ImChannelMotifyResp data)
            {
                Mylog("LogoutChannel", data.result, data.msg);
            });
        } else {
            YunVaImSDK.instance.SendChannelTextMessage("$logout", roomId, delegate(ImChannelSendMsgResp data) {
                (lua["ReceiveMessage"] as LuaFunction).call(lua, roomId, 2, "$logout", 0, expand);
                YunVaImSDK.instance.LogoutChannel(1, roomId, delegate(ImChannelMotifyResp data2)
                    {
                        Mylog("LogoutChannel", data2.result, data2.msg);
                    });
            }, expand, GetRandStr());
        }
    }

	/// <summary>
	/// "$connecting" messages skip the debug logs, but they are still sent and echoed to Lua on
	/// confirmation.
	/// </summary>
	public static void SendChannelTextMessage(string textMsg, string roomId, string expand) {
		if (!isConnecting || !isLogin) {
            IxsaNex.UIFloatTip.Create("Network connection failure");
			return;
		}
        if (textMsg != "$connecting") {
            Debug.Log("roomId ==== " + roomId);
            Debug.Log("textMsg ==== " + textMsg);
        }

        int result = YunVaImSDK.instance.SendChannelTextMessage(textMsg, roomId, delegate(ImChannelSendMsgResp data){
            (lua["ReceiveMessage"] as LuaFunction).call(lua, roomId, 2, textMsg, 0, expand);
        }, expand, GetRandStr());
        if (textMsg != "$connecting") {
            Debug.Log("result ==== " + result);
        }
        // A direct return value of 1008 hands roomId to Lua's ReconnectChannel. No other return
        // value is handled.
        if (result == 1008) {
            (lua["ReconnectChannel"] as LuaFunction).call(lua, roomId);
        }

	}

    /// <summary>
    /// One counter is shared by every send. The first call returns "1" and values climb to "1000".
    /// The next call goes to 1001, which resets the count to 0, so "0" is returned and the cycle
    /// repeats every 1001 calls.
    /// </summary>
    private static string GetRandStr() {
        randStrCount = randStrCount + 1;
        if (randStrCount > 1000) {
            randStrCount = 0;
        }
        return "" + randStrCount;
    }

	private static int ConvertDateTimeInt(System.DateTime time)
	{
		// The epoch is moved to local time, so a ctime parsed as local time gives the seconds since
		// the Unix epoch.
		System.DateTime startDate = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		// The difference is cast to int, so fractions of a second are dropped. For example, a
		// ctime of 1970-01-01 00:01:40.9 local gives 100.
		return (int)(time-startDate).TotalSeconds;
	}
    public static void GetChannelHistoryMsg(string roomId, int index = 0, int count = -100){
        if (!isLogin) {
            return;
        }
        Debug.Log("获取历史频道消息");
        YunVaImSDK.instance.getChannelHistoryMsg(index, count, roomId,
            delegate (ImChannelHistoryMsgResp data)
            {
                Debug.Log("获取历史频道消息成功！");
                LuaTable list = new LuaTable(SparkLua.G);
                for (int i = 0; i < data.channelHisList.Count; i++)
                {
                    HistoryMsgInfo item = (HistoryMsgInfo)data.channelHisList[i];
                    LuaTable msgItem = new LuaTable(SparkLua.G);
                    msgItem["messageType"] = item.messageType;
                    msgItem["msg"] = item.messageBody;

                    msgItem["ext"] = item.ext1;
                    msgItem["ctime"] = item.ctime; // 时间
                    // ctime is kept as the raw string, and sendTime holds its seconds as an int.
                    // DateTime.Parse throws on a ctime it cannot read, which ends the callback
                    // before Lua is called.
                    msgItem["sendTime"] = ConvertDateTimeInt(System.DateTime.Parse(item.ctime));

                    msgItem["voiceDuration"] = item.voiceDuration;
                    list[i + 1] = msgItem;
                    Debug.Log("HIS:" + item.messageBody + " sayer:" + item.ext1);
                }
                (lua["AddHistoryMessages"] as LuaFunction).call(lua, roomId, list);
            }
		);
    }
	
    /// <summary>
    /// Unlike the other senders, this does not check isLogin. It maps the user id, then requests
    /// P2P cloud messages with index 0 and count -20. The callback only logs the outcome.
    /// </summary>
    public static void CloudMsgRequest(string userId){
        Debug.Log("获取历史私聊信息！");

        YunVaImSDK.instance.YunVaGetThirdBindInfo((int)APPID, userId, delegate(ImGetThirdBindInfoResp data) {
            if(data.result == 0){
                Debug.Log("转换ID成功！:");

                YunVaImSDK.instance.cloudMsgRequest("P2P", data.yunvaId, 0, -20, delegate(ImCloudMsgLimitResp msgData){
                    if (msgData.results == 0){
                        Debug.Log("获取私聊信息成功！");
                    } else {
                        Debug.Log("获取私聊信息出错！:" + msgData.msgs);
                    }
                });
            } else {
                Debug.Log("转换ID出错！:" + data.msg);
            }
        });
    }

	/// <summary>
	/// Only s is written, followed by a space. No newline is added, so successive entries run
	/// together on one line of the Text.
	/// </summary>
	public static void Mylog(object s, object s1 = null, object s2 = null, object s3= null, object s4= null, object s5= null) {
        if (log != null) {
            log.text += s + " ";
        }
    }

    private static void OnSparkSDKReceiveUnhandledMessageDelegate(
    string op, System.Collections.Hashtable param)
    {
        Debug.Log("SparkSDKReceive: " + op);
        // The timestamp is used only in log lines. Ops not listed below are logged by name and
        // otherwise ignored.
        string t = GetTimeStamp();
        switch (op)
        {
            case "YVTinitComplete":
                // This flag gates YVTlogin and YVTlogout. Lua listeners learn of it through
                // EventManager.Dispatch.
                isYVTInitComplete = true;
                Debug.Log("YVTinitComplete===" + t);
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTinitComplete");
                Debug.Log("==isYVTInitComplete===" + isYVTInitComplete);
                break;
            case "YVTonLoginResp":
                // This flag gates YVTmic and YVTmodeSettingReq. The YunvaId from the op's
                // parameters is dispatched to Lua.
                isYVTLogin = true;
                Debug.Log("YVTonLoginResp===" + t + "+++++++++++==YunvaId==++++" + param["YunvaId"]);
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTonLoginResp",param["YunvaId"]);
                Debug.Log("=====" + YVTmode + "SettingModeResp==result = " + param["result"] + "SettingModeResp==Msg =" + param["msg"]);
                break;
            case "YVTonMicResp":
                Debug.Log("YVTonMicResp===" + t); 
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTonMicResp", param["result"], param["isOpen"]);     
                break;
             case "YVTAudioRecordUnavailableNotify":              
                Debug.Log(param["msg"]);
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTAudioRecordUnavailableNotify", param["msg"]);        
                break;
            case "YVTonSendRealTimeVoiceMessageResp":  
                Debug.Log(param["msg"]);     
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTonSendRealTimeVoiceMessageResp", param["msg"]);
                   
                break;
             case "YVTonRealTimeVoiceMessageNotify":
                Debug.Log("YVTonRealTimeVoiceMessageNotify===" + t);      
                SparkLua.G.getFunction("EventManager.Dispatch").call("YVTonRealTimeVoiceMessageNotify", param["troopsId"], param["expand"]);
                break; 
            case "YVTonModeSettingResp":

                Debug.Log("-------------YVTonModeSettingResp=============" + param["result"]); 
                Debug.Log(param["msg"]);  
                Debug.Log("-------------YVTonModeSettingResp=============");   
                break; 
            case "YVTonLogoutResp":
                // Clearing the flag makes YVTmic return early until the next "YVTonLoginResp"
                // arrives.
                isYVTLogin = false;
                Debug.Log("YVTonLogoutResp==="); 
                break; 
                
        }

    }

    /// <summary>
    /// Returns early until "YVTinitComplete" has been received. mode is stored in YVTmode, but only
    /// roomId is sent to the SDK.
    /// </summary>
    public static void YVTlogin(string roomId, int mode = 1)
    {
        if (!isYVTInitComplete)
        {
            return;
        }
        string t = GetTimeStamp();
        Debug.Log ("YVTlogin===" + t);
        YVTmode = mode;
        Spark.External.SparkSDKUtil.Call("YVTlogin",roomId);
    }

    public static void YVTlogout()
    {
        if (!isYVTInitComplete)
        {
            return;
        }

        Spark.External.SparkSDKUtil.Call("YVTlogout");
    }

    /// <summary>
    /// No flag is checked here, and neither isYVTInitComplete nor isYVTLogin is cleared.
    /// </summary>
    public static void YVTDestroy()
    {
        Spark.External.SparkSDKUtil.Call("YVTDestroy");
    }

    // 发送语音信息
    public static void YVTmic(bool open, string expand)
    {
        // Returns early until "YVTonLoginResp" has set isYVTLogin.
        if (!isYVTLogin)
        {
            return;
        }
        
        string t = GetTimeStamp();
        Debug.Log("YVTmic===" + t);
        // Game audio is off while the mic is open and back on when it closes. The SDK receives
        // open as the string "true" or "false".
        SetAudioEnabled(!open);
        Spark.External.SparkSDKUtil.Call("YVTmic", open ? "true" : "false", expand);
    }

    // 修改模式
    public static void YVTmodeSettingReq(int mode)
    {
        if (!isYVTLogin)
        {
            return;
        }
        string t = GetTimeStamp();
        Debug.Log("YVTmodeSettingReq===" + t);
    }
}
