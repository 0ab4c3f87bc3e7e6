using System.Collections.Generic;
using UnityEngine;

namespace IxsaNex
{
    /// <summary>
    /// The first scene's component. The scene fills the settings; Start runs the Lua "main" script
    /// and, when the settings name a battle (offline, or a server to join), the GameWorld is created
    /// once the voice service is ready.
    /// </summary>
    [SLua.CustomLuaClass]
    public class Main : MonoBehaviour
    {
        public static Main instance;

        public int userId;
        public string leagueId;
        public Dictionary<string, string> param;
        public bool IsOffline;
        public string server;
        public int port;
        public string token;
        public int watchID;
        public string yyRoom;
        public bool isNewBattle;
        public bool isMassProp;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            SparkLua.G.doString("require \"main\"");
        }

        // The battle waits for the voice service (started by main), since GameWorld logs into its room.
        void Update()
        {
            if (Yaya.isYVTInitComplete && (IsOffline || !string.IsNullOrEmpty(server)))
            {
                new GameObject { name = "GameWorld" }.AddComponent<GameWorld>();
                enabled = false;
            }
        }
    }
}
