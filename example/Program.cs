// The start: plays Unity's part for the project's classes, with the game-server stand-in on 127.0.0.1.
using System;
using System.Diagnostics;
using System.Threading;
using LuaFramework;
using UnityEngine;

class Program
{
    static int Main()
    {
        using (var server = new GameServer())
        {
            var game = new GameObject("Game");
            var config = game.AddComponent<gameConfig>();
            config.address = server.Address;
            config.update_detail = "A new version is ready, size:";
            game.AddComponent<GameSocket>();
            game.AddComponent<global::Main>();
            // Stores the component as the Lua global config; since it is neither a string nor a
            // primitive, it goes in as a userdata.
            AppFacade.Instance.Lua["config"] = config;
            // One frame calls Start, then Update, on each added component; Awake already ran when
            // each was added.
            RunFrames(1);

            // GetFunction gives null when Lua defines no Game.OnConnect.
            GameSocket.Instance.StartConnectServer(config.address, AppFacade.Instance.Lua.GetFunction("Game.OnConnect"));
            RunFrames(500);

            SendServerMsg.SendJsonMsg(100);
            SendServerMsg.SendJsonMsg(101, "name", "player");
            SendServerMsg.SendJsonMsg(102, new[] { "room", "seat" }, new[] { "8888", "2" });
            SendServerMsg.SendJsonMsg(103, "{\"ready\":true}");
            // The server sends each packet straight back, so these frames give the echoes time to
            // arrive.
            RunFrames(500);

            server.DropClient();
            RunFrames(500);
            GameSocket.Instance.CloseSocket();
            Console.WriteLine("connected after close: " + GameSocket.Instance.IsConnect());
        }
        return 0;
    }

    // Frames at about 60 a second for the given milliseconds (at least one).
    static void RunFrames(int milliseconds)
    {
        var clock = Stopwatch.StartNew();
        do
        {
            MonoBehaviour.RunFrame();
            // Sleep can run long and frame work adds time, so 500 ms gives at most about 32 frames
            // (16 × 32 = 512).
            Thread.Sleep(16);
        }
        while (clock.ElapsedMilliseconds < milliseconds);
    }
}
