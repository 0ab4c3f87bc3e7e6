-- The battle's rules: groups (a player's parts), eats, whooses and shots, advanced by UpdateGame in
-- fixed steps. Every client computes the same frames from the same inputs: the rules walk arrays
-- sorted by id and use no randomness.
GroupManager = {}

local M = {}
local sqrt, max, min, cos, sin, atan = math.sqrt, math.max, math.min, math.cos, math.sin, math.atan

-- Tunables; any of them may be set by a param entry of the same name (a string).
local defaults = {
    mapsize = 50, speed = 16, speedpow = 0.3, radius = 0.3, eatratio = 1.25, cover = 0.4, protecttime = 3,
    splitsize = 20, maxparts = 16, splitspeed = 24, splitdecay = 4, mergetime = 10, gather = 1,
    shotsize = 4, shotmin = 16, shotspeed = 20, shotdecay = 3, shotprotect = 0.5, whoosedecay = 0.6,
}

local function on(v)
    return v == true or v == 1
end

local function insertSorted(list, item)
    local i = #list
    while i > 0 and list[i].id > item.id do
        list[i + 1] = list[i]
        i = i - 1
    end
    list[i + 1] = item
end

local function compact(list, byId)
    local n = 0
    for i = 1, #list do
        local o = list[i]
        list[i] = nil
        if o.gone then
            if byId then byId[o.id] = nil end
        else
            n = n + 1
            list[n] = o
        end
    end
end

local function setAlive(alive)
    local w = IxsaNex.GameWorld.instance
    if w then w:SetAlive(alive) end
end

local function mates(a, b)
    return a.leagueId ~= nil and a.leagueId == b.leagueId
end

-- Weighted centre of the group's parts; a dead group keeps its last centre.
local function centre(g)
    local sx, sy, s = 0, 0, 0
    for _, p in ipairs(g.parts) do
        sx, sy, s = sx + p.x * p.size, sy + p.y * p.size, s + p.size
    end
    if s > 0 then g.x, g.y = sx / s, sy / s end
    return g.x, g.y, s
end

function GroupManager.Begin(param, userId, leagueId)
    local m = {userId = userId, leagueId = leagueId ~= "" and leagueId or nil, time = 0, nextShot = 2 ^ 40}
    for k, v in pairs(defaults) do
        local s = param and param[k]
        m[k] = s and tonumber(s) or v
    end
    -- Methods in the table itself: C# reads them with a plain index.
    for k, f in pairs(M) do m[k] = f end
    m:Reset()
    GroupManager.current = m
    return m
end

function M:R(size) return self.radius * sqrt(size) end

function M:MoveBall(o, z, angle, light, separate)
    o.ball:Move(o.x, o.y, z, 2 * self:R(o.size), angle or 0, light or false, separate or false)
end

function M:MovePart(p)
    self:MoveBall(p, 60 - min(p.size, 5000) / 100, p.angle, p.speedX ~= 0 or p.speedY ~= 0,
        p.tempSpeedX ~= 0 or p.tempSpeedY ~= 0)
end

-- The eaten ball glides into the eater, then goes away.
function M:Eaten(o, eater)
    o.gone = true
    o.ball:Move(eater.x, eater.y, 70, 2 * self:R(o.size), 0, false, true)
    o.ball:Destroy(eater.ball)
end

function M:GetMapSize() return self.mapsize end

function M:Group(id, leagueId, userName, area, d1, d2, d3, d4, lifeTime)
    local g = self.byId[id]
    if not g then
        g = {id = id, parts = {}, nextPart = 1, cx = 0, cy = 0, x = 0, y = 0}
        self.byId[id] = g
        insertSorted(self.groups, g)
    end
    g.leagueId = leagueId ~= "" and leagueId or nil
    g.userName, g.area, g.dress1, g.dress2, g.dress3, g.dress4 = userName, area, d1, d2, d3, d4
    g.lifeTime = lifeTime or 0
    return g
end

function M:NewPart(g, p)
    p.speedX, p.speedY, p.angle = p.speedX or 0, p.speedY or 0, p.angle or 0
    p.tempSpeedX, p.tempSpeedY = p.tempSpeedX or 0, p.tempSpeedY or 0
    p.lastSeparateTime = p.lastSeparateTime or -self.mergetime
    local lt = g.lifeTime < self.protecttime and g.lifeTime or -1
    p.ball = IxsaNex.GameBall.Create(1, g.id == self.userId, g.userName, g.leagueId, g.dress1, g.dress2, g.dress3,
        g.id, lt, false)
    return p
end

function M:Clear(g)
    for _, p in ipairs(g.parts) do p.ball:Destroy(nil) end
    g.parts = {}
end

function M:SetParts(g, parts)
    g.parts = parts
    for _, p in ipairs(parts) do g.nextPart = max(g.nextPart, p.id + 1) end
    local alive = #parts > 0
    if g.id == self.userId and alive ~= g.alive then setAlive(alive) end
    g.alive = alive
    centre(g)
end

function M:AddNewPlayer(userId, leagueId, userName, area, d1, d2, d3, d4, lifeTime, size, x, y, _)
    local g = self:Group(userId, leagueId, userName, area, d1, d2, d3, d4, lifeTime)
    self:Clear(g)
    g.nextPart, g.cx, g.cy, g.alive = 1, 0, 0, false
    local p = self:NewPart(g, {id = 1, size = size, x = x, y = y})
    self:MovePart(p)
    self:SetParts(g, {p})
end

function M:ChangePlayer(isInit, userId, leagueId, userName, area, d1, d2, d3, d4, lifeTime, cx, cy, separate, shot,
                        players)
    local g = self:Group(userId, leagueId, userName, area, d1, d2, d3, d4, lifeTime)
    self:ChangePlayerController(userId, cx, cy, separate, shot)
    local old, parts = {}, {}
    for _, p in ipairs(g.parts) do old[p.id] = p end
    for i = 1, #players do
        local s = players[i]
        local p = old[s.id] or {id = s.id}
        old[s.id] = nil
        p.size, p.x, p.y, p.speedX, p.speedY, p.angle = s.size, s.positionX, s.positionY, s.speedX, s.speedY, s.angle
        p.tempSpeedX, p.tempSpeedY, p.lastSeparateTime = s.tempSpeedX, s.tempSpeedY, s.lastSeparateTime
        if not p.ball then self:NewPart(g, p) end
        self:MovePart(p)
        insertSorted(parts, p)
    end
    for _, p in ipairs(g.parts) do
        if old[p.id] then p.ball:Destroy(nil) end
    end
    self:SetParts(g, parts)
end

function M:ChangePlayerController(userId, cx, cy, separate, shot)
    local g = self.byId[userId]
    if not g then return end
    g.cx, g.cy = cx or 0, cy or 0
    g.separate = g.separate or on(separate)
    g.shot = g.shot or on(shot)
end

-- Eats (stars), whooses and shots (type 3, isShot: a dress or a baozi by colorId); known ids ignored.
function M:Add(kind, type, z, o, dress, colorId)
    local byId = self[kind .. "ById"]
    if byId[o.id] then return end
    o.z, o.age = z, 0
    o.ball = IxsaNex.GameBall.Create(type, false, nil, nil, dress, nil, nil, colorId or 0, 0, type == 3)
    byId[o.id] = o
    insertSorted(self[kind .. "s"], o)
    self:MoveBall(o, z)
end

function M:AddNewEats(id, size, x, y)
    self:Add("eat", 0, 90, {id = id, size = size, x = x, y = y})
end

function M:AddNewWhooses(id, size, x, y, speedX, speedY, baseSize)
    self:Add("whoose", 2, 85, {id = id, size = size, x = x, y = y, speedX = speedX, speedY = speedY})
end

function M:AddNewShots(id, size, x, y, speedX, speedY, dress, colorId)
    self:Add("shot", 3, 88, {id = id, size = size, x = x, y = y, speedX = speedX, speedY = speedY}, dress, colorId)
end

-- Keeps o in the map; true when moved.
function M:Clamp(o)
    local lim, x, y = max(0, self.mapsize - self:R(o.size)), o.x, o.y
    o.x, o.y = min(lim, max(-lim, x)), min(lim, max(-lim, y))
    return x ~= o.x or y ~= o.y
end

function M:Separate(g)
    local t = self.time
    for i = 1, #g.parts do
        local p = g.parts[i]
        if #g.parts >= self.maxparts then break end
        if p.size >= self.splitsize then
            p.size = p.size / 2
            p.lastSeparateTime = t
            local ux, uy = cos(p.angle), sin(p.angle)
            local q = self:NewPart(g, {id = g.nextPart, size = p.size, x = p.x, y = p.y, angle = p.angle,
                speedX = p.speedX, speedY = p.speedY, tempSpeedX = ux * self.splitspeed,
                tempSpeedY = uy * self.splitspeed, lastSeparateTime = t})
            g.nextPart = g.nextPart + 1
            g.parts[#g.parts + 1] = q
            self:MovePart(q)
            local scale = 2 * self:R(p.size)
            q.ball:PlaySaparateFrontAnim(scale)
            p.ball:PlaySaparateBackAnim(scale)
        end
    end
end

function M:Shot(g)
    for _, p in ipairs(g.parts) do
        if p.size >= self.shotmin then
            p.size = p.size - self.shotsize
            local ux, uy = cos(p.angle), sin(p.angle)
            local d = self:R(p.size) + self:R(self.shotsize)
            self.nextShot = self.nextShot + 1
            self:AddNewShots(self.nextShot, self.shotsize, p.x + ux * d, p.y + uy * d, ux * self.shotspeed,
                uy * self.shotspeed, g.dress4, g.id)
        end
    end
end

-- Parts follow the controller's direction (slower when bigger), carry their split impulse and are
-- drawn to the group's centre; own parts push apart until they may merge, then merge on overlap.
function M:Steer(g, dt)
    local cx, cy = g.cx, g.cy
    local len = sqrt(cx * cx + cy * cy)
    local gx, gy = centre(g)
    local k = max(0, 1 - self.splitdecay * dt)
    for _, p in ipairs(g.parts) do
        if len > 0 then
            local v = self.speed * p.size ^ -self.speedpow * min(1, len) / len
            p.speedX, p.speedY = cx * v, cy * v
        else
            p.speedX, p.speedY = 0, 0
        end
        p.x = p.x + (p.speedX + p.tempSpeedX + (gx - p.x) * self.gather) * dt
        p.y = p.y + (p.speedY + p.tempSpeedY + (gy - p.y) * self.gather) * dt
        p.tempSpeedX, p.tempSpeedY = p.tempSpeedX * k, p.tempSpeedY * k
        if p.tempSpeedX * p.tempSpeedX + p.tempSpeedY * p.tempSpeedY < 0.25 then
            p.tempSpeedX, p.tempSpeedY = 0, 0
        end
    end
    local parts, t = g.parts, self.time
    for i = 1, #parts do
        for j = i + 1, #parts do
            local a, b = parts[i], parts[j]
            if not a.gone and not b.gone then
                local dx, dy = b.x - a.x, b.y - a.y
                local d, ra, rb = sqrt(dx * dx + dy * dy), self:R(a.size), self:R(b.size)
                if min(t - a.lastSeparateTime, t - b.lastSeparateTime) >= self.mergetime then
                    if d < max(ra, rb) then
                        if b.size > a.size then a.x, a.y = b.x, b.y end
                        a.size = a.size + b.size
                        self:Eaten(b, a)
                    end
                elseif d < ra + rb then
                    local ux, uy = cos(a.angle), sin(a.angle)
                    if d > 0 then ux, uy = dx / d, dy / d end
                    local push, wa = (ra + rb - d) * 0.5, b.size / (a.size + b.size)
                    a.x, a.y = a.x - ux * push * wa, a.y - uy * push * wa
                    b.x, b.y = b.x + ux * push * (1 - wa), b.y + uy * push * (1 - wa)
                end
            end
        end
    end
    for _, p in ipairs(parts) do self:Clamp(p) end
end

function M:Slide(list, decay, dt)
    local k = max(0, 1 - decay * dt)
    for _, o in ipairs(list) do
        o.age = o.age + dt
        o.moving = o.speedX ~= 0 or o.speedY ~= 0
        if o.moving then
            o.x, o.y = o.x + o.speedX * dt, o.y + o.speedY * dt
            o.speedX, o.speedY = o.speedX * k, o.speedY * k
            if self:Clamp(o) or o.speedX * o.speedX + o.speedY * o.speedY < 0.01 then
                o.speedX, o.speedY = 0, 0
            end
        end
    end
end

function M:Covers(a, o)
    local dx, dy = o.x - a.x, o.y - a.y
    local r = self:R(a.size) - self.cover * self:R(o.size)
    return a.size >= self.eatratio * o.size and r > 0 and dx * dx + dy * dy <= r * r
end

function M:EatFrom(a, list, minAge)
    for _, o in ipairs(list) do
        if not o.gone and (o.age or 0) >= minAge and self:Covers(a, o) then
            a.size = a.size + o.size
            self:Eaten(o, a)
        end
    end
end

-- In id order: each part eats the eats, the shots and the parts of other groups (not teammates,
-- not while they are protected after their start) that it covers.
function M:Eat()
    for _, g in ipairs(self.groups) do
        for _, a in ipairs(g.parts) do
            if not a.gone then
                self:EatFrom(a, self.eats, 0)
                self:EatFrom(a, self.shots, self.shotprotect)
                for _, h in ipairs(self.groups) do
                    if h ~= g and not mates(g, h) and h.lifeTime >= self.protecttime then
                        self:EatFrom(a, h.parts, 0)
                    end
                end
            end
        end
    end
    compact(self.eats, self.eatById)
    compact(self.shots, self.shotById)
end

function M:UpdateGame(dt)
    self.time = self.time + dt
    for _, g in ipairs(self.groups) do
        g.lifeTime = g.lifeTime + dt
        if g.cx ~= 0 or g.cy ~= 0 then
            for _, p in ipairs(g.parts) do p.angle = atan(g.cy, g.cx) end
        end
        if g.separate then self:Separate(g) end
        if g.shot then self:Shot(g) end
        g.separate, g.shot = false, false
        self:Steer(g, dt)
    end
    self:Slide(self.shots, self.shotdecay, dt)
    self:Slide(self.whooses, self.whoosedecay, dt)
    self:Eat()
    for _, g in ipairs(self.groups) do
        compact(g.parts)
        self:SetParts(g, g.parts)
        for _, p in ipairs(g.parts) do self:MovePart(p) end
    end
    for _, list in ipairs({self.shots, self.whooses}) do
        for _, o in ipairs(list) do
            if o.moving then self:MoveBall(o, o.z) end
        end
    end
end

function M:GetGroupPosition(userId)
    local g = self.byId[userId]
    local x, y = 0, 0
    if g then x, y = centre(g) end
    return UnityEngine.Vector2(x, y)
end

function M:GetGroupSize(userId)
    local g = self.byId[userId]
    return g and select(3, centre(g)) or 0
end

function M:GetGroupRadius(userId)
    local g = self.byId[userId]
    if not g then return 0 end
    local x, y = centre(g)
    local r = 0
    for _, p in ipairs(g.parts) do
        r = max(r, sqrt((p.x - x) ^ 2 + (p.y - y) ^ 2) + self:R(p.size))
    end
    return r
end

function M:KillById(userId)
    local g = self.byId[userId]
    if not g then return end
    self:Clear(g)
    g.gone = true
    compact(self.groups, self.byId)
    if userId == self.userId and g.alive then setAlive(false) end
end

function M:IsGroupAlive(userId) return self.byId[userId] ~= nil and self.byId[userId].alive end

function M:IsGroupVisible(userId)
    local g = self.byId[userId]
    for _, p in ipairs(g and g.parts or {}) do
        if p.ball.visible then return true end
    end
    return false
end

function M:GetTeammateCenters()
    local t = {}
    for _, g in ipairs(self.groups) do
        if g.alive and g.id ~= self.userId and mates(g, self) then
            local x, y = centre(g)
            t[g.id] = UnityEngine.Vector2(x, y)
        end
    end
    return t
end

function M:Reset()
    for _, k in ipairs({"groups", "byId", "eats", "eatById", "whooses", "whooseById", "shots", "shotById"}) do
        self[k] = {}
    end
end

function M:Destroy()
    for _, list in ipairs({self.eats, self.whooses, self.shots}) do
        for _, o in ipairs(list) do o.ball:Destroy(nil) end
    end
    for _, g in ipairs(self.groups) do self:Clear(g) end
    self:Reset()
    if GroupManager.current == self then GroupManager.current = nil end
end
