using System.Collections.Generic;
using UnityEngine;

namespace IxsaNex
{
    /// <summary>
    /// The first scene's component. The scene fills the settings; Start runs the Lua "main" script
    /// and, when the settings name a battle (offline, or a server to join), creates the GameWorld.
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
            if (IsOffline || !string.IsNullOrEmpty(server))
            {
                new GameObject { name = "GameWorld" }.AddComponent<GameWorld>();
            }
        }
    }
}
