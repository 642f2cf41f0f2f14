/*
 * Drives the Lua side through the shared host. Each test calls Host.Start, which builds the single
 * game object and binds gameConfig to the Lua global config. It then runs Lua chunks with DoString
 * and compares the returned values, the C# object state and the console text captured by
 * LogCapture. Wrong-argument cases run inside pcall, so each error message comes back as a return
 * value instead of aborting the whole chunk.
 */
using LuaFramework;
using Xunit;

public class LuaTests
{
    [Fact]
    public void StartRunsGameLuaAndCallMethodCallsItsFunctions()
    {
        Host.Start();
        using (var log = new LogCapture())
        {
            // A second Main is placed on its own GameObject, and RunFrame starts it, so the
            // OnInitOK line checked below comes from this instance while the log is being
            // captured.
            new UnityEngine.GameObject("Main").AddComponent<Main>();
            UnityEngine.MonoBehaviour.RunFrame();
            Assert.Contains("Lua: Game.OnInitOK", log.Text);
        }
        Host.Lua.DoString("function Game.Join(room, seat) return room .. '/' .. seat end");
        // CallMethod hands back the Lua function's results as an object array: room "8888" and
        // seat 2 concatenate to "8888/2".
        Assert.Equal(new object[] { "8888/2" }, Util.CallMethod("Game", "Join", "8888", 2));
        // Asking for a function that Game does not have yields null rather than raising an error.
        Assert.Null(Util.CallMethod("Game", "NoSuchFunction", 1));
    }

    [Fact]
    public void LuaReadsAndSetsGameConfig()
    {
        var config = Host.Start();
        var address = new serverAddress();
        config.serverAddress = address;
        config.update_url = "http://127.0.0.1/update.apk";
        config.update_detail = "update size";
        Host.Lua["address"] = new serverAddress();
        Host.Lua["sameConfig"] = config;
        Host.Lua["otherConfig"] = new UnityEngine.GameObject("Other").AddComponent<gameConfig>();
        using (var log = new LogCapture())
        {
            var read = Host.Lua.DoString(@"
                local before = config.serverAddress
                config.serverAddress = address
                config.address = '127.0.0.1:10002'
                config.debugMode = true
                config.chcose = 3.7
                config:updateGame(false)
                config:updateGame(true)
                config:showTips(4096)
                return before, config.address, config.debugMode, config.chcose, config == sameConfig, config == otherConfig, tostring(config)");

            // chcose is written as 3.7, but the field holds 3 and Lua reads it back as 3.0, so the
            // fraction is dropped on the way in. == is true for the same component and false for
            // another gameConfig, and tostring gives the type name.
            Assert.Equal(new object[] { address, "127.0.0.1:10002", true, 3.0, true, false, "gameConfig" }, read);
            Assert.Equal(new object[] { "127.0.0.1:10002", true, 3 }, new object[] { config.address, config.debugMode, config.chcose });
            Assert.Same(Host.LuaValue("address"), config.serverAddress);
            // Only one installUpdate line appears across updateGame(false) and updateGame(true),
            // so just one of the two flags leads to installing update_url.
            Assert.Equal(1, log.Count("installUpdate(http://127.0.0.1/update.apk)"));
            // showTips joins update_detail with its number, giving "update size 4096".
            Assert.Contains("update size 4096", log.Text);
        }
    }

    [Fact]
    public void GameConfigWrapRaisesLuaErrorsForWrongArguments()
    {
        var config = Host.Start();
        config.debugMode = false;
        var errors = Host.Lua.DoString(@"
            local function err(f) local ok, e = pcall(f) return tostring(ok) .. ' ' .. tostring(e) end
            return err(function() config.debugMode = 'yes' end),
                err(function() config.updateGame(true) end),
                err(function() config:showTips({}) end)");

        Assert.Contains("false", (string)errors[0]);
        Assert.Contains("boolean expected, got string", (string)errors[0]);
        // Calling with a dot instead of a colon leaves out self, hence 1 given, 2 expected.
        Assert.Contains("wrong number of arguments: 1 given, 2 expected", (string)errors[1]);
        Assert.Contains("number expected, got table", (string)errors[2]);
        // The rejected string assignment leaves the field at the false set above.
        Assert.False(config.debugMode);
    }

    [Fact]
    public void AndriodPluginPassesEachCallToTheAndroidSide()
    {
        Host.Start();
        using (var log = new LogCapture())
        {
            var config = Host.Lua.DoString(@"
                local p = andriodPlugin.New()
                p:callCustomerService({'vip', '8888'})
                p:installUpdate('http://127.0.0.1/update.apk')
                p:callNativePay('wechat', '{""amount"":6}')
                p:callNaviteFunction('vibrate', '200')
                p:share('Join my room')
                p:clipboard('8888')
                return p:getConfig(), tostring(p)");

            // getConfig gives nil in this host, and tostring shows the type name; every call is
            // still written to the log.
            Assert.Equal(new object[] { null, "andriodPlugin" }, config);
            foreach (var call in new[] { "callCustomerService([vip, 8888])", "installUpdate(http://127.0.0.1/update.apk)",
                "callNativePay(wechat, {\"amount\":6})", "callNaviteFunction(vibrate, 200)", "share(Join my room)",
                "clipboard(8888)", "getConfig()" })
            {
                // Each call shows up behind currentActivity with its arguments, and the
                // customer-service list appears in brackets.
                Assert.Contains("currentActivity." + call, log.Text);
            }
        }
    }

    [Fact]
    public void AndriodPluginWrapRaisesLuaErrorsForWrongArguments()
    {
        Host.Start();
        var errors = Host.Lua.DoString(@"
            local ok1, e1 = pcall(andriodPlugin.New, 1)
            local ok2, e2 = pcall(function() andriodPlugin.New().share('x') end)
            return ok1, e1, ok2, e2");

        Assert.Equal(false, errors[0]);
        // New takes no arguments, so passing 1 fails in the constructor lookup.
        Assert.Contains("invalid arguments to ctor method: andriodPlugin.New", (string)errors[1]);
        Assert.Equal(false, errors[2]);
        // share called with a dot misses self, just like the gameConfig case.
        Assert.Contains("wrong number of arguments: 1 given, 2 expected", (string)errors[3]);
    }
}
