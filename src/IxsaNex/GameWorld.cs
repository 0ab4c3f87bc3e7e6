/*
 * Runs one match. Start creates the network part when online, applies launch parameters, starts
 * the Lua GroupManager and caches its functions, then sizes the camera and background from the
 * map. Online, FixedUpdate advances the game in fixed steps. Each step sends local input, consumes
 * one received frame group, feeds it to Lua and advances the Lua world by fixedDeltaTime, running
 * extra steps when the server is ahead. Update keeps the camera on the local player's group and,
 * in team battles, points arrows at teammates off screen. Offline, a Lua offline manager runs
 * instead, and Clean tears everything down.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxsaNex
{
    [SLua.CustomLuaClass]
    public class GameWorld : MonoBehaviour
    {
        /// <summary>
        /// instance is set in Start and cleared in Clean. Balls check it for null before moving or
        /// returning to the pool.
        /// </summary>
        public static GameWorld instance;
        /// <summary>
        /// Camera tuning values can be overridden by launch parameters.
        /// </summary>
        public List<string> playerTraces = new List<string>();

        public float mapSize;
        private bool gamePaused;

        private Camera mainCamera;

        private Background background;

        public NetMain net;

        /// <summary>
        /// curFrame counts local simulation steps and is compared with the newest server frame to
        /// decide how many steps to run.
        /// </summary>
        private uint curFrame;
        /// <summary>
        /// frameName is the frame number of the last received group, and it is sent back with each
        /// input.
        /// </summary>
        public uint frameName;

        private int userId;
        private string leagueId;

        /// <summary>
        /// isInitFrame stays true until the first received group has been processed. It is passed
        /// to ChangePlayer and backs IsGameStart.
        /// </summary>
        private bool isInitFrame;
        private SLua.LuaTable groupManager;

        #region lua func
        /// <summary>
        /// The first seven functions are fetched in every mode. The eight that handle network data
        /// and killing are fetched only online and stay null offline.
        /// </summary>
        private SLua.LuaFunction getMapSize = null;
        private SLua.LuaFunction changePlayer = null;
        private SLua.LuaFunction changePlayerController = null;
        private SLua.LuaFunction addNewPlayer = null;
        private SLua.LuaFunction addNewEats = null;
        private SLua.LuaFunction addNewWhooses = null;
        private SLua.LuaFunction addNewShots = null;
        private SLua.LuaFunction updateGame = null;
        private SLua.LuaFunction getGroupPosition = null;
        private SLua.LuaFunction getGroupSize = null;
        private SLua.LuaFunction getGroupRadius = null;
        private SLua.LuaFunction killById = null;
        private SLua.LuaFunction isGroupAlive = null;
        private SLua.LuaFunction isGroupVisible = null;
        private SLua.LuaFunction getTeammateCenters = null;
        #endregion

        /// <summary>
        /// cameraSize multiplies the zoom formula, minCameraSize is the smallest orthographic half
        /// height, and cameraSizePow is the exponent applied to group size.
        /// </summary>
        private float cameraSize = 5.2f;
        private float minCameraSize = 8f;
        private float cameraSizePow = 0.3f;
        /// <summary>
        /// This one step length serves as Unity's fixed timestep and as the delta passed to the Lua
        /// update, so both advance by the same amount per step.
        /// </summary>
        private double fixedDeltaTime = 0.03f; // 30帧update

        private float radiusFactor = 0.5f;
        private float cameraSmoothTime = 0.8f;

        /// <summary>
        /// velocity is the SmoothDamp state for camera zoom.
        /// </summary>
        private float velocity;
        private uint cachedFrame;
        private float totalRadiusCached;

        private bool isPlayerDie;
        /// <summary>
        /// maxCameraSize is set in Start to 0.7 of the map size.
        /// </summary>
        private float maxCameraSize;
        private bool isOffline;
        private bool isTeamBattle;
        private Dictionary<int, Transform> teamArrows;
        private Vector3 tempCenter;

        public string playerTrace;

        /// <summary>
        /// lag is 0 for a normal step, 1 when no new server frame arrived, and 2 when catch-up
        /// steps ran. It resets on each fixed step that gets past the login check.
        /// </summary>
        public int lag;

        void Awake()
        {
            Time.fixedDeltaTime = (float)fixedDeltaTime;

            userId = Main.instance.userId;
            leagueId = Main.instance.leagueId;
            // A team battle is any match with a non-empty league id, and only then are teammate
            // arrows kept.
            isTeamBattle = !string.IsNullOrEmpty(leagueId);
            if (isTeamBattle)
            {
                teamArrows = new Dictionary<int, Transform>();
            }
            isInitFrame = true;
            curFrame = 0;
        }

        void Start()
        {
            // instance is assigned here, not in Awake, so it is null until Start runs.
            instance = this;
            gamePaused = false;

            // The network part is created first: the "interval" param below sets its interval (online
            // only; offline there is no network part).
            if (!Main.instance.IsOffline)
            {
                InitNet();
            }

            SLua.LuaTable param = null;
            if (Main.instance.param != null)
            {
                param = new SLua.LuaTable(SparkLua.G);
                foreach (var item in Main.instance.param)
                {
                    switch (item.Key)
                    {
                        // The interval applies only when a network part exists. Each value is
                        // parsed with float.Parse or int.Parse, which throw on text that does not
                        // parse.
                        case "interval": if (net) net.netInterval = int.Parse(item.Value); break;
                        case "camerasize": cameraSize = float.Parse(item.Value); break;
                        case "camerasizepow": cameraSizePow = float.Parse(item.Value); break;
                        case "mincamerasize": minCameraSize = float.Parse(item.Value); break;
                        case "radiusfactor": radiusFactor = float.Parse(item.Value); break;
                        case "camerasmoothtime": cameraSmoothTime = float.Parse(item.Value); break;
                    }
                    // Every parameter, known or not, is also copied to the Lua table as its
                    // original string.
                    param[item.Key] = item.Value;
                }
            }


            // Begin returns the manager table. Each later call passes it first, as the method
            // receiver.
            SLua.LuaFunction beginFunction = SparkLua.G.getFunction("GroupManager.Begin");
            groupManager = beginFunction.call(param, userId, leagueId) as SLua.LuaTable;

            getMapSize = groupManager["GetMapSize"] as SLua.LuaFunction;
            getGroupPosition = groupManager["GetGroupPosition"] as SLua.LuaFunction;
            getGroupSize = groupManager["GetGroupSize"] as SLua.LuaFunction;
            getGroupRadius = groupManager["GetGroupRadius"] as SLua.LuaFunction;
            getTeammateCenters = groupManager["GetTeammateCenters"] as SLua.LuaFunction;
            isGroupAlive = groupManager["IsGroupAlive"] as SLua.LuaFunction;
            isGroupVisible = groupManager["IsGroupVisible"] as SLua.LuaFunction;

            mainCamera = Camera.main;
            // The camera starts at the origin and moves to the player's group on the first
            // refresh.
            mainCamera.transform.localPosition = new Vector3(0, 0);

            mapSize = Convert.ToSingle(getMapSize.call(groupManager));
            // Example: a map size of 100 caps the camera half height at 70.
            maxCameraSize = mapSize * 0.7f;

            background = GameObject.Instantiate(Spark.Assets.Load<GameObject>("BaseAssets/Background.prefab")).AddComponent<Background>();
            background.transform.localPosition = new Vector3(0, 0, 100);
            // With tiles of twice the map size, the white inner quad covers ±mapSize and the grey
            // ring reaches ±2 × mapSize. A z of 100 keeps the background behind the balls.
            background.tileX = background.tileY = mapSize * 2;

            // The mask of 0 renders nothing until TriggerCamera enables the Default layer once the
            // player data has arrived.
            mainCamera.cullingMask = 0;
            isOffline = Main.instance.IsOffline;
            if (!isOffline)
            {
                changePlayer = groupManager["ChangePlayer"] as SLua.LuaFunction;
                changePlayerController = groupManager["ChangePlayerController"] as SLua.LuaFunction;
                addNewPlayer = groupManager["AddNewPlayer"] as SLua.LuaFunction;
                addNewEats = groupManager["AddNewEats"] as SLua.LuaFunction;
                addNewWhooses = groupManager["AddNewWhooses"] as SLua.LuaFunction;
                addNewShots = groupManager["AddNewShots"] as SLua.LuaFunction;
                updateGame = groupManager["UpdateGame"] as SLua.LuaFunction;
                killById = groupManager["KillById"] as SLua.LuaFunction;

            }
            else
            {

                // The room name depends on the selected server, with yyRoom appended. StartGame
                // receives the negated new-battle flag and the mass-prop flag.
                string room = SelectServer.GetCurServer() == 0 ? "DevOfflineRoom" : "OfflineRoom";
                Yaya.YVTlogin(room + Main.instance.yyRoom, 1);
                SparkLua.G.getFunction("offlineManager.StartGame").call(!Main.instance.isNewBattle, Main.instance.isMassProp);
            }

        }

        /// <summary>
        /// The network component copies its connection details from Main, and the outgoing input
        /// record carries the user id.
        /// </summary>
        void InitNet()
        {
            net = gameObject.AddComponent<NetMain>();
            net.userId = Main.instance.userId;
            net.serverHost = Main.instance.server;
            net.serverPort = Main.instance.port;
            net.token = Main.instance.token;
            net.watchID = Main.instance.watchID;
            net.sendInfo.userId = net.userId;
        }

        /// <summary>
        /// Type 1 marks a separate request in the next outgoing input, and any other value marks a
        /// shot.
        /// </summary>
        public void SetPlayerButton(int type)
        {
            if (type == 1)
            {
                net.sendInfo.separate = 1;
            }
            else
            {
                net.sendInfo.shot = 1;
            }
        }

        public void SetController(Vector2 pos)
        {
            net.sendInfo.controllerX = pos.x;
            net.sendInfo.controllerY = pos.y;
        }

        public void SetAlive(bool isAlive)
        {
            isPlayerDie = !isAlive;
        }

        public float GetGroupSize()
        {
            return Convert.ToSingle(getGroupSize.call(groupManager, userId));
        }

        #region public
        /// <summary>
        /// 复活
        /// </summary>
        public void ReLife()
        {
            // Relife is requested only online and once the game clock is positive. Both action
            // flags are cleared first so the request carries no stale separate or shot.
            if (!isOffline && GetGameTime() > 0)
            {
                net.sendInfo.separate = 0;
                net.sendInfo.shot = 0;
                net.SendReLife();
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        void SendInfo()
        {
            // While the local player is dead, no input is sent, but DoNetReceive and the Lua
            // update still run each step.
            if (isPlayerDie)
            {
                return;
            }
            net.SendInfo(frameName);
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        void DoNetReceive()
        {
            // The receive queue is consumed oldest first, one group per simulation step.
            if (net.receiveInfoCount == 0)
            {
                return;
            }

            ReceiveGroup group = net.receiveInfos[0];
            net.receiveInfos.RemoveAt(0);
            net.receiveInfoCount--;
            // Each record is dispatched on its runtime type to the matching Lua function, and
            // records of any other type are ignored.
            for (int i = 0; i < group.data.Length; i++)
            {
                ReceiveInfo data = group.data[i];
                if (data is ReceivePlayerInfo)
                {
                    ReceivePlayerInfo info = data as ReceivePlayerInfo;
                    // The player parts become a Lua array, so indices start at 1.
                    SLua.LuaTable players = new SLua.LuaTable(SparkLua.G);
                    for (var j = 0; j < info.players.Count; j++)
                    {
                        SLua.LuaTable player = new SLua.LuaTable(SparkLua.G);
                        PlayerPartInfo part = info.players[j];
                        player["id"] = part.id;
                        player["size"] = part.size;
                        player["positionX"] = part.positionX;
                        player["positionY"] = part.positionY;
                        player["speedX"] = part.speedX;
                        player["speedY"] = part.speedY;
                        player["angle"] = part.angle;
                        player["tempSpeedX"] = part.tempSpeedX;
                        player["tempSpeedY"] = part.tempSpeedY;
                        player["lastSeparateTime"] = part.lastSeparateTime;
                        players[j + 1] = player;
                    }

                    changePlayer.call(groupManager, isInitFrame, info.userId, info.leagueId, info.userName, info.area, info.dress1, info.dress2,
                        info.dress3, info.dress4, info.lifeTime, info.controllerX, info.controllerY, info.separate, info.shot, players);

                    // A full player update snaps the camera without smoothing and makes the scene
                    // visible.
                    TriggerCamera();
                }
                else if (data is ReceiveControllerInfo)
                {
                    ReceiveControllerInfo info = data as ReceiveControllerInfo;
                    changePlayerController.call(groupManager, info.userId, info.controllerX, info.controllerY, info.separate, info.shot);
                }
                else
                if (data is ReceiveNewPlayerInfo)
                {
                    ReceiveNewPlayerInfo info = data as ReceiveNewPlayerInfo;
                    for (int j = 0; j < info.data.Count; j++)
                    {
                        NewPlayerInfo player = info.data[j];
                        addNewPlayer.call(groupManager, player.userId, player.leagueId, player.userName, player.area, player.dress1, player.dress2,
                            player.dress3, player.dress4, player.lifeTime, player.size, player.positionX, player.positionY, false);
                    }
                    // The camera snaps only when the first new player in the batch is the local
                    // user.
                    if (info.data[0].userId == userId)
                    {
                        TriggerCamera();
                    }
                }
                else if (data is ReceiveCreateEatInfo)
                {
                    ReceiveCreateEatInfo info = data as ReceiveCreateEatInfo;
                    for (int j = 0; j < info.data.Count; j++)
                    {
                        addNewEats.call(groupManager, info.data[j].id, info.data[j].size, info.data[j].positionX, info.data[j].positionY);
                    }
                }
                else if (data is ReceiveCreateWhooseInfo)
                {
                    ReceiveCreateWhooseInfo info = data as ReceiveCreateWhooseInfo;
                    for (int j = 0; j < info.data.Count; j++)
                    {
                        addNewWhooses.call(groupManager, info.data[j].id, info.data[j].size, info.data[j].positionX, info.data[j].positionY, info.data[j].speedX, info.data[j].speedY, info.data[j].baseSize);
                    }
                }
                else if (data is ReceiveCreateShotInfo)
                {
                    ReceiveCreateShotInfo info = data as ReceiveCreateShotInfo;
                    for (int j = 0; j < info.data.Count; j++)
                    {
                        addNewShots.call(groupManager, info.data[j].id, info.data[j].size, info.data[j].positionX, info.data[j].positionY, info.data[j].speedX, info.data[j].speedY, info.data[j].dress, info.data[j].colorId);
                    }
                }
            }

            // After the first group, a new battle sends a login and runs Relogin when it is
            // confirmed, while a resumed battle runs Relogin at once.
            if (isInitFrame)
            {
                isInitFrame = false;
                if (Main.instance.isNewBattle)
                {
                    net.ReLoginAction = Relogin;
                    net.SendLogin();
                }
                else
                {
                    Relogin();
                }
            }

            // frameName is updated only after the group is applied, so the next SendInfo reports
            // this frame.
            frameName = group.frame;
        }


        public double GetGameTime()
        {
            return net.GetGameTime();
        }

        public bool IsGameStart()
        {
            return !isInitFrame;
        }

        public bool IsGameEnd()
        {
            return net.isGameEnd;
        }

        /// <summary>
        /// Offline never counts as disconnected, and IsConnected treats offline as always
        /// connected.
        /// </summary>
        public bool IsDisconnected()
        {
            return !isOffline && net.disconnected;
        }

        public bool IsConnected()
        {
            return isOffline || net.connected;
        }

        /// <summary>
        /// Example: battle 42 in league "7" joins room "42_7", and without a league the room is
        /// just "42".
        /// </summary>
        private void Relogin()
        {
            string room = NetMain.battleId.ToString();
            if (!string.IsNullOrEmpty(leagueId))
            {
                room += "_" + leagueId;
            }
            Yaya.YVTlogin(room, 1);
        }
        #endregion

        #region Update
        /// <summary>
        /// Offline, before login, and while paused, nothing steps.
        /// </summary>
        void FixedUpdate()
        {
            if (isOffline || !net.logined || gamePaused)
            {
                return;
            }

            // Users who logged out are removed from the Lua world before any step and are then
            // cleared from the list.
            if (net.logoutUsers.Count > 0)
            {
                for (int i = 0; i < net.logoutUsers.Count; i++)
                {
                    killById.call(groupManager, net.logoutUsers[i]);
                }
                net.logoutUsers.Clear();
            }

            lag = 0;
            // A server frame of 0 means no frame has arrived yet, so no step runs.
            if (net.curFrame == 0)
            {
                return;
            }

            // No new server frame has arrived since the last step, so the game does not step and
            // the buffer of held-back frames grows by one.
            if (curFrame == net.curFrame)
            {
                net.cacheFrame++;
                lag = 1;
            }
            else
            {
                if (net.cacheFrame > 0)
                {
                    // Once frames arrive, the buffer shrinks by one with a chance of 0.005 per
                    // buffered frame per step. Example: a buffer of 4 shrinks with a 2% chance.
                    if (UnityEngine.Random.value < 0.005f * net.cacheFrame)
                    {
                        net.cacheFrame--;
                    }
                }

                UpdateGame();

                int count = 0;
                // Example: with a server frame of 40, curFrame 30 after the normal step, an
                // interval of 2, a cache of 1 and a skip of 3, the loop runs while 40 > curFrame +
                // 6. That gives 4 extra steps up to curFrame 34, and the loop never runs more than
                // 10. Each step consumes one queued group if there is one.
                while (count < 10 && net.curFrame > curFrame + net.frameInterval + net.cacheFrame + net.skipFrame)
                {
                    count++;
                    lag = 2;
                    UpdateGame();
                }

                // One more step runs if the game is still ahead of interval + cache without the
                // skip margin. In the example, 40 > 34 + 3, so curFrame reaches 35.
                if (net.curFrame > curFrame + net.frameInterval + net.cacheFrame)
                {
                    lag = 2;
                    UpdateGame();
                }
            }
        }

        void Update()
        {
            UpdateCamera();
        }

        void UpdateTeamArrows()
        {
            // An arrow is shown only for a teammate who is alive but off screen.
            foreach (var item in teamArrows)
            {
                bool isVisible = (bool)isGroupAlive.call(groupManager, item.Key) && !(bool)isGroupVisible.call(groupManager, item.Key);
                item.Value.gameObject.SetActive(isVisible);
            }
            SLua.LuaTable pos = getTeammateCenters.call(groupManager) as SLua.LuaTable;
            foreach (var item in pos)
            {

                int teamUserId = Convert.ToInt32(item.key);
                Transform t;
                // Each new teammate gets a pooled arrow at z 80, which stays in the dictionary for
                // later frames.
                if (!teamArrows.TryGetValue(teamUserId, out t))
                {
                    t = PoolManager.Spawn<Transform>(ResCache.TeamArrow);
                    var tt = t.position;
                    tt.z = 80;
                    t.position = tt;
                    teamArrows.Add(teamUserId, t);
                }
                if (t.gameObject.activeInHierarchy)
                {
                    // Only active arrows are placed. Each one rotates toward its teammate and sits
                    // where the line from the camera to the teammate crosses the view edge, pulled
                    // inward by 0.6 of its size. Example: a half height of 12 gives an arrow size
                    // of 1, moved 0.6 inward.
                    var teamPos = (Vector2)item.value;
                    var dir = teamPos - (Vector2)mainCamera.transform.position;
                    dir = dir.normalized;
                    t.localEulerAngles = new Vector3(0, 0, GameUtils.Angel(dir));
                    var pos2 = GameUtils.GetIntersectPoint(mainCamera.transform.position, teamPos, mainCamera.orthographicSize * mainCamera.aspect, mainCamera.orthographicSize);
                    var arrowSize = mainCamera.orthographicSize / 12;
                    pos2 = pos2 - dir * arrowSize * 0.6f;
                    t.transform.position = pos2;
                    t.transform.localScale = Vector3.one * arrowSize;
                }
            }
        }

        /// <summary>
        /// The camera freezes online before login, while paused, and while the local player is
        /// dead.
        /// </summary>
        void UpdateCamera()
        {
            if ((!isOffline && !net.logined) || gamePaused || isPlayerDie)
            {
                return;
            }
            RefreshCamera(true);
            if (isTeamBattle)
            {
                UpdateTeamArrows();
            }
        }

        public void TriggerCamera()
        {
            RefreshCamera(false);
            // This is the snap refresh used when player data arrives, and it also unhides the
            // Default layer.
            mainCamera.cullingMask = LayerMask.GetMask("Default");
        }

        void RefreshCamera(bool smooth)
        {
            // The Lua position arrives as a 2D point, so z is reset to 0 to keep the camera in its
            // plane.
            tempCenter = (Vector2)getGroupPosition.call(groupManager, userId);
            tempCenter.z = 0;

            float size = Convert.ToSingle(getGroupSize.call(groupManager, userId));
            totalRadiusCached = Convert.ToSingle(getGroupRadius.call(groupManager, userId));

            // The zoom follows the larger of size^pow and the group radius × factor, times
            // cameraSize, capped at maxCameraSize before the minimum floor is applied. Example:
            // size 100 and pow 0.3 give 3.98, radius 4 × 0.5 gives 2, so the zoom is 5.2 × 3.98 ≈
            // 20.7, which lies between 8 and 70.
            float targetSize = cameraSize * Mathf.Max(Mathf.Pow(size, cameraSizePow), totalRadiusCached * radiusFactor);
            targetSize = Mathf.Min(targetSize, maxCameraSize);

            // Only the zoom is smoothed. The camera position snaps to the group center in both
            // branches.
            if (smooth)
            {
                mainCamera.orthographicSize = Mathf.SmoothDamp(mainCamera.orthographicSize, Mathf.Max(minCameraSize, targetSize), ref velocity, cameraSmoothTime);
                mainCamera.transform.position = tempCenter;
            }
            else
            {
                mainCamera.orthographicSize = Mathf.Max(minCameraSize, targetSize);
                mainCamera.transform.position = tempCenter;
            }
        }

        /// <summary>
        /// The order is to send input tagged with the last received frame, apply the next queued
        /// group, then advance Lua by one fixed step and count it.
        /// </summary>
        private void UpdateGame()
        {
            SendInfo();
            DoNetReceive();
            updateGame.call(groupManager, fixedDeltaTime);
            curFrame++;
        }
        #endregion

        void OnApplicationPause(bool pauseStatus)
        {
            // Pausing disconnects the network, and resuming only clears the pause flag.
            gamePaused = pauseStatus;
            if (pauseStatus)
            {
                if (net)
                {
                    net.Disconnect();
                }
            }
        }

        #region clean
        public void Clean()
        {
            // Clean destroys the background, stops the network and drops its relogin callback, and
            // clears the teammate arrows only when a network part exists.
            if (background)
            {
                GameObject.Destroy(background.gameObject);
            }

            if (net)
            {
                net.Disconnect();
                net.ReLoginAction = null;
                if (teamArrows != null)
                {
                    teamArrows.Clear();
                }
            }

            // The Lua manager gets its own Destroy call before the reference is dropped.
            if (groupManager != null)
            {
                (groupManager["Destroy"] as SLua.LuaFunction).call(groupManager);
                groupManager = null;
            }

            // The Default layer is visible again and instance is null, so balls stop moving and
            // skip pooling.
            mainCamera.cullingMask = LayerMask.GetMask("Default");
            instance = null;
        }
        #endregion
    }
}
