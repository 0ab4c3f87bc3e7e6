-- A battle without server: the local player and eats in GroupManager.current, stepped every frame
-- in the manager's fixed steps; SetController, Separate and Shot steer the local player.
offlineManager = {cx = 0, cy = 0}

local step, startSize, eatCount, massEatCount = 0.03, 20, 300, 1500
local seed = 12345

-- Eat placement (not a rule of the steps): a small LCG.
local function rand()
    seed = (seed * 1103515245 + 12345) % 2147483648
    return seed / 2147483648
end

local function addEat(m)
    local s = offlineManager
    s.nextEat = s.nextEat + 1
    local lim = m:GetMapSize()
    m:AddNewEats(s.nextEat, 1 + math.floor(rand() * 3), (rand() * 2 - 1) * lim, (rand() * 2 - 1) * lim)
end

function offlineManager.StartGame(isContinue, isMassProp)
    local s = offlineManager
    s.Stop()
    local m = GroupManager.current
    s.manager, s.userId, s.acc, s.nextEat = m, IxsaNex.Main.instance.userId, 0, 0
    s.eatCount = isMassProp and massEatCount or eatCount
    for _ = 1, s.eatCount do addEat(m) end
    m:AddNewPlayer(s.userId, m.leagueId, tostring(s.userId), nil, nil, nil, nil, nil, 0,
        isContinue and s.lastSize or startSize, 0, 0, false)
    IxsaNex.GameWorld.instance:TriggerCamera()
    s.update = function()
        if GroupManager.current ~= m or IxsaNex.GameWorld.instance == nil then return s.Stop() end
        s.acc = s.acc + UnityEngine.Time.deltaTime
        while s.acc >= step do
            s.acc = s.acc - step
            m:UpdateGame(step)
            for _ = #m.eats + 1, s.eatCount do addEat(m) end
        end
        if m:IsGroupAlive(s.userId) then s.lastSize = m:GetGroupSize(s.userId) end
    end
    Spark.Scheduler.Update(s.update)
end

-- The local player's input, applied at the next step.
function offlineManager.Input(separate, shot)
    local s = offlineManager
    if s.manager then s.manager:ChangePlayerController(s.userId, s.cx, s.cy, separate, shot) end
end

function offlineManager.SetController(x, y)
    offlineManager.cx, offlineManager.cy = x, y
    offlineManager.Input(0, 0)
end

function offlineManager.Separate() offlineManager.Input(1, 0) end

function offlineManager.Shot() offlineManager.Input(0, 1) end

function offlineManager.Stop()
    local s = offlineManager
    if s.update then Spark.Scheduler.Remove(s.update) end
    s.update, s.manager = nil, nil
end
