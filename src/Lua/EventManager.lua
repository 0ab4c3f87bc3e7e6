-- Named events: Dispatch calls the listeners (in the order they were added) with its arguments.
EventManager = {}

local listeners = {}

function EventManager.AddListener(name, fn)
    local list = listeners[name] or {}
    listeners[name] = list
    list[#list + 1] = fn
end

function EventManager.RemoveListener(name, fn)
    local list = listeners[name] or {}
    for i = 1, #list do
        if list[i] == fn then
            table.remove(list, i)
            return
        end
    end
end

-- Calls the listeners present when it starts, so they may add or remove listeners.
function EventManager.Dispatch(name, ...)
    for _, fn in ipairs(table.move(listeners[name] or {}, 1, #(listeners[name] or {}), 1, {})) do
        fn(...)
    end
end
