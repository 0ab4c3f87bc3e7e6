// Stand-in for the YunVa IM SDK's (YunvaIM) enums, response and notify classes.
using System.Collections.Generic;

namespace YunvaIM
{
    /// <summary>
    /// Data-only SDK messages: a callback delegate, protocol and network enums, and plain response
    /// and notify classes.
    /// </summary>
    public delegate void Callback<T>(T arg);

    public enum ProtocolEnum
    {
        IM_RECORD_VOLUME_NOTIFY, IM_CHAT_FRIEND_NOTIFY, IM_CHANNEL_MESSAGE_NOTIFY,
        IM_NET_STATE_NOTIFY, IM_CLOUDMSG_LIMIT_NOTIFY, IM_RECONNECTION_NOTIFY
    }

    public enum YvNet { YvNetDisconnect, YvNetConnect }
    public enum Yvimspeech_language { im_speech_zn = 1 }
    public enum yvimspeech_outlanguage { }

    public class ImThirdLoginResp { public int result; public string msg; public uint userId; public string nickName; }
    public class ImChannelLoginResp { public int result; }
    public class ImChannelMotifyResp { public int result; public string msg; }
    public class ImChannelSendMsgResp { public int result; public string msg; public string url; public int voiceDurationTime; }
    public class ImChannelHistoryMsgResp { public List<object> channelHisList; }
    public class HistoryMsgInfo { public int messageType; public string messageBody; public string ext1; public string ctime; public int voiceDuration; }
    public class ImChatFriendResp { public int result; public string msg; }
    public class ImGetThirdBindInfoResp { public int result; public string msg; public string yunvaId; }
    public class ImCloudMsgLimitResp { public int results; public string msgs; }
    public class ImRecordStopResp { public int result; public string strfilepath; public uint time; }
    public class ImRecordFinishPlayResp { public int result; }

    // type: 1 voice, 2 text; sendTime: Unix seconds.
    public class P2PChatMsg { public int type; public string data; public string ext1; public int sendTime; }
    public class ImChatFriendNotify { public P2PChatMsg chatMsg; }
    public class ImChannelMessageNotify { public string wildcard; public int messageType; public string messageBody; public int voiceDuration; public string ext1; }
    public class ImCloudmsgLimitNotify { public string source; public string p2pId; public int count; public List<object> pacektList; }
    public class ImRecordVolumeNotify { public int v_volume; }
    public class ImNetStateNotify { public YvNet netState; }
    public class ImReconnectionNotify { public uint userid; }
}
