// Replacement for the studio's Spark framework: its native SDK bridge. The real-time voice side (YVT) is a
// device and a voice service: a plain stand-in that answers each call on the next frame, holding only the room and mic state.
using System;
using System.Collections;
using UnityEngine;

namespace Spark.External
{
    public static class SparkSDK
    {
        public static event Action<string, Hashtable> onReceiveUnhandledMessage;

        static SparkSDK() { Host.onReset += () => onReceiveUnhandledMessage = null; }

        internal static void Receive(string op, Hashtable param) => onReceiveUnhandledMessage?.Invoke(op, param);
    }

    public static class SparkSDKUtil
    {
        static int state; // 0 not started, 1 running, 2 destroyed
        static string room;
        static bool mic;

        static SparkSDKUtil() { Host.onReset += () => { state = 0; room = null; mic = false; }; }

        public static void Call(string op, params string[] args)
        {
            if (op == "YVTgetInstance")
            {
                state = 1;
                Answer("YVTinitComplete", 0);
                return;
            }
            // A destroyed service answers nothing until it is started again.
            if (state == 2) return;
            int result = state == 1 ? 0 : 1;
            switch (op)
            {
                case "YVTlogin":
                    if (result == 0 && args.Length > 0 && !string.IsNullOrEmpty(args[0])) room = args[0];
                    else result = 1;
                    Answer("YVTonLoginResp", result, "YunvaId", result == 0 ? Id(room) : 0);
                    break;
                case "YVTmic":
                    if (room == null) result = 1;
                    else mic = args.Length > 0 && args[0] == "true";
                    Answer("YVTonMicResp", result, "isOpen", mic);
                    break;
                case "YVTlogout":
                    room = null;
                    mic = false;
                    Answer("YVTonLogoutResp", result);
                    break;
                case "YVTDestroy":
                    state = 2;
                    room = null;
                    mic = false;
                    break;
            }
        }

        // The room's voice id: the same room gives the same id in every run.
        static int Id(string room)
        {
            uint h = 2166136261;
            foreach (char c in room) h = (h ^ c) * 16777619;
            return (int)(h % 90000000) + 10000000;
        }

        static void Answer(string op, int result, string key = null, object value = null)
        {
            Hashtable p = new Hashtable { ["result"] = result, ["msg"] = result == 0 ? "success" : "failed" };
            if (key != null) p[key] = value;
            Scheduler.Timeout(() => SparkSDK.Receive(op, p), 0);
        }
    }
}
