-- The chat table for Yaya.lua (called with ":"): messages per channel and per private partner in time
-- order, joined channels, net state; news go to EventManager. A message: {type (1 voice, 2 text), body,
-- duration, ext (the sender's expand), time, system}. A private expand starts with the sender's id.
Chat = {channels = {}, private = {}, joined = {}}

local maxMessages = 500

local function listOf(store, key)
    local list = store[key] or {}
    store[key] = list
    return list
end

local seq = 0

local function order(list)
    table.sort(list, function(a, b)
        if a.time ~= b.time then return a.time < b.time end
        return a.seq < b.seq
    end)
    while #list > maxMessages do table.remove(list, 1) end
end

-- A date string "YYYY-MM-DD hh:mm:ss" (local time) or a number of seconds.
local function parseTime(t)
    local y, mo, d, h, mi, s = tostring(t or ""):match("(%d+)%D(%d+)%D(%d+)%D+(%d+):(%d+):?(%d*)")
    if not y then return tonumber(t) or os.time() end
    return os.time({year = y, month = mo, day = d, hour = h, min = mi, sec = tonumber(s) or 0})
end

-- A live message is stamped on arrival (live) until a history item confirms its time.
local function message(type, body, duration, ext, time)
    seq = seq + 1
    return {type = type, body = body, duration = duration or 0, ext = ext, time = time or os.time(), seq = seq,
        live = time == nil, system = body == "$login" or body == "$logout"}
end

-- A live message is the newest one (the history's clock may run ahead of os.time).
local function add(list, msg)
    msg.time = math.max(msg.time, #list > 0 and list[#list].time or 0)
    list[#list + 1] = msg
    if #list > maxMessages then table.remove(list, 1) end
end

-- History merge, oldest item first (Yaya asks newest first): an item equal (type, body, sender) to a
-- live message, or to a held one of the same time, is that message; the others are added.
local function merge(list, items)
    local msgs = {}
    for i = #items, 1, -1 do
        local it = items[i]
        msgs[#msgs + 1] = message(it.messageType, it.msg, it.voiceDuration, it.ext, it.sendTime or parseTime(it.ctime))
    end
    if #msgs > 1 and msgs[1].time > msgs[#msgs].time then
        for i = 1, #msgs // 2 do msgs[i], msgs[#msgs + 1 - i] = msgs[#msgs + 1 - i], msgs[i] end
    end
    for _, msg in ipairs(msgs) do
        local same
        for _, m in ipairs(list) do
            if m.type == msg.type and m.body == msg.body and m.ext == msg.ext and (m.live or m.time == msg.time) then
                same = m
                break
            end
        end
        if same then
            same.live, same.time = false, msg.time
        else
            seq = seq + 1
            msg.seq, list[#list + 1] = seq, msg
        end
    end
    order(list)
end

function Chat.PartnerOf(ext)
    return tostring(ext or ""):match("^[^|]*")
end

function Chat:ReceiveMessage(roomId, type, body, duration, ext)
    if body == "$connecting" then return end
    local msg = message(type, body, duration, ext)
    if body == "$login" then
        -- Notifications reach members only, so the first $login of a channel is the own one.
        if not Chat.joined[roomId] then
            Chat.joined[roomId] = {ext = ext}
            EventManager.Dispatch("ChatJoined", roomId)
        end
    elseif body == "$logout" then
        local j = Chat.joined[roomId]
        if j and j.ext == ext then
            Chat.joined[roomId] = nil
            EventManager.Dispatch("ChatLeft", roomId)
        end
    end
    add(listOf(Chat.channels, roomId), msg)
    EventManager.Dispatch("ChatMessage", roomId, msg)
end

function Chat:AddHistoryMessages(roomId, list)
    merge(listOf(Chat.channels, roomId), list)
    EventManager.Dispatch("ChatHistory", roomId)
end

function Chat:ReceiveP2PMessage(type, data, ext)
    local partner = Chat.PartnerOf(ext)
    local msg = message(type, data, 0, ext)
    add(listOf(Chat.private, partner), msg)
    EventManager.Dispatch("ChatPrivateMessage", partner, msg)
end

-- Cloud history of the partner last asked for by RequestPrivateHistory (else by the expand).
function Chat:AddP2PHistoryMessages(list)
    local partner = Chat.historyPartner or (list[1] and Chat.PartnerOf(list[1].ext)) or ""
    merge(listOf(Chat.private, partner), list)
    EventManager.Dispatch("ChatPrivateHistory", partner)
end

function Chat.RequestPrivateHistory(userId)
    Chat.historyPartner = tostring(userId)
    Yaya.CloudMsgRequest(tostring(userId))
end

function Chat:YaYaNetStateNotify(state)
    Chat.netState = state
    EventManager.Dispatch("ChatNetState", state)
end

-- After a reconnection: back into every joined channel, with $login and the missed history.
function Chat:YaYaReconnectionNotify()
    local rooms = {}
    for roomId in pairs(Chat.joined) do rooms[#rooms + 1] = roomId end
    table.sort(rooms)
    for _, roomId in ipairs(rooms) do
        Yaya.LoginChannel(roomId, 1, Chat.joined[roomId].ext, "reLogin")
    end
    EventManager.Dispatch("ChatReconnected", rooms)
end

-- A send found the user out of the channel: rejoin silently.
function Chat:ReconnectChannel(roomId)
    local j = Chat.joined[roomId]
    Yaya.LoginChannel(roomId, 1, j and j.ext or "", "rejoin")
end
