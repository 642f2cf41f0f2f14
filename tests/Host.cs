using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

// GameSocket, the singletons and the Lua state are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Unity's part, as the example plays it: one GameObject with gameConfig, GameSocket and Main.</summary>
static class Host
{
    static gameConfig config;

    public static LuaState Lua
    {
        get { return AppFacade.Instance.Lua; }
    }

    public static gameConfig Start()
    {
        if (config == null)
        {
            var game = new GameObject("Game");
            config = game.AddComponent<gameConfig>();
            game.AddComponent<GameSocket>();
            game.AddComponent<Main>();
            Lua["config"] = config;
            MonoBehaviour.RunFrame();
        }
        return config;
    }

    /// <summary>Runs frames until done() holds; false when it does not within the time.</summary>
    public static bool RunUntil(Func<bool> done, int milliseconds = 5000)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.ElapsedMilliseconds > milliseconds)
            {
                return false;
            }
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
        return true;
    }

    /// <summary>A port on 127.0.0.1 where nothing listens.</summary>
    public static int FreePort()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    public static object LuaValue(string expression)
    {
        return Lua.DoString("return " + expression)[0];
    }
}

/// <summary>What Debug.Log writes to the console while it is alive.</summary>
sealed class LogCapture : IDisposable
{
    readonly TextWriter saved = Console.Out;
    readonly StringWriter text = new StringWriter();
    readonly TextWriter writer;

    public LogCapture()
    {
        writer = TextWriter.Synchronized(text);
        Console.SetOut(writer);
    }

    public string Text
    {
        get { lock (writer) return text.ToString(); }
    }

    public int Count(string part)
    {
        return Text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
    }

    public void Dispose()
    {
        Console.SetOut(saved);
    }
}
