-- The Lua game's part: the functions that the C# side calls.
Game = {}

function Game.OnInitOK()
    print("Lua: Game.OnInitOK")
    print("Lua: config " .. tostring(config) .. " address " .. tostring(config.address) .. " debugMode " .. tostring(config.debugMode))
    config.version = "1.0.0"
    config.update_type = 2
    print("Lua: version " .. config.version .. " update_type " .. config.update_type)
    config:showTips(1024)
    local plugin = andriodPlugin.New()
    plugin:share("Join my room")
    print("Lua: getConfig -> " .. tostring(plugin:getConfig()))
end

function Game.OnConnect(connected)
    print("Lua: connected " .. tostring(connected))
end

function Game.GlobalMsgHandler(id, json)
    print("Lua: message " .. id .. " " .. json)
end

function Game.CheckConnectIsBreak(scene)
    print("Lua: connection broken in scene " .. tostring(scene))
end
