/*
 * Runs GameSocket against a local GameServer that the tests control. Connect registers a Lua
 * callback and pumps frames until it fires, and Next pulls the packets the client sent, decoded,
 * skipping other ids. Every test closes the socket and resets any static it changed, such as the
 * encryption flag or the heartbeat period, because GameSocket.Instance and GlobalData are shared
 * by all tests.
 */
using System;
using System.Linq;
using System.Text;
using SocketConnection;
using Xunit;

public class SocketTests
{
    // Connects GameSocket to the server as the game's Lua does; Lua's callback keeps what it was given.
    static object Connect(string address)
    {
        Host.Start();
        // connected is cleared first so the wait below ends on this attempt's answer, not on a
        // value left by an earlier connect.
        Host.Lua.DoString("connected = nil function onConnect(ok) connected = ok end");
        GameSocket.Instance.StartConnectServer(address, Host.Lua.GetFunction("onConnect"));
        // If the callback never fires within RunUntil's 5 seconds, Connect returns null.
        Host.RunUntil(() => Host.LuaValue("connected") != null);
        return Host.LuaValue("connected");
    }

    static MessageStruct Next(GameServer server, int mainID)
    {
        byte[] packet;
        // Waits up to 5 s for each packet, and packets with other ids, such as heartbeats, are
        // discarded along the way.
        while (server.Packets.TryTake(out packet, 5000))
        {
            var message = SocketCalculate.UnzipMyMessage(packet);
            if (message.MainID == mainID)
            {
                return message;
            }
        }
        throw new TimeoutException("no packet " + mainID);
    }

    [Fact]
    public void ConnectCallsLuaWithTheResult()
    {
        using (var server = new GameServer())
        {
            Assert.Equal(true, Connect(server.Address));
            Assert.True(GameSocket.Instance.IsConnect());
            GameSocket.Instance.CloseSocket();
        }

        // The connection to a port nobody listens on is refused, and Lua receives false.
        Assert.Equal(false, Connect("127.0.0.1:" + Host.FreePort()));
        Assert.False(GameSocket.Instance.IsConnect());
        GameSocket.Instance.CloseSocket();

        Host.Lua.DoString("connected = nil");
        GameSocket.Instance.StartConnectServer("no.such.host.invalid:10002", Host.Lua.GetFunction("onConnect"));
        // No frame runs before this read, so the name-lookup failure must reach Lua inside
        // StartConnectServer itself.
        Assert.Equal(false, Host.LuaValue("connected"));
    }

    [Fact]
    public void EachFormOfSendJsonMsgArrivesAsOnePacket()
    {
        using (var server = new GameServer())
        using (var log = new LogCapture())
        {
            Connect(server.Address);
            GlobalData.bEncryptData = true;
            try
            {
                SendServerMsg.SendJsonMsg(100);
                SendServerMsg.SendJsonMsg(101, "name", "player");
                SendServerMsg.SendJsonMsg(102, new[] { "room", "seat" }, new[] { "8888", "2" });
                SendServerMsg.SendJsonMsg(103, "{\"ready\":true}");

                // Id 100 was sent with no fields, so its packet has no body and Data is null.
                var expected = new[] { null, "{\"name\":\"player\"}", "{\"room\":\"8888\",\"seat\":\"2\"}", "{\"ready\":true}" };
                for (int i = 0; i < 4; i++)
                {
                    var message = Next(server, 100 + i);
                    Assert.Equal(GlobalData.GameConfig.packCheck, message.check);
                    Assert.Equal(expected[i], message.Data == null ? null : Encoding.UTF8.GetString(message.Data));
                }
                // The sends must also produce this log line within RunUntil's default 5 seconds.
                Assert.True(Host.RunUntil(() => log.Text.Contains("发送成功回调")));
            }
            finally
            {
                GlobalData.bEncryptData = false;
                GameSocket.Instance.CloseSocket();
            }
        }
    }

    [Fact]
    public void PacketsFromTheServerReachListenersAndLuaOnceAndWhole()
    {
        using (var server = new GameServer())
        using (var log = new LogCapture())
        {
            Connect(server.Address);
            // Takes the first msg_1 packet, the heartbeat timed in the heartbeat test, so the link
            // is known to be up; the Lua handler below then skips id 1.
            Next(server, GlobalData.MsgID.msg_1);
            Host.Lua.DoString("got = '' function Game.GlobalMsgHandler(id, json) if id ~= 1 then got = got .. id .. json .. ';' end end");
            var listener = new Listener();
            Singleton<EventMgr>.Instance.AddListener(listener, "201");
            try
            {
                var version = GlobalData.GameConfig.version;
                var first = SocketCalculate.PackageMyMessage(201, version, Encoding.UTF8.GetBytes("{\"a\":1}"));
                var second = SocketCalculate.PackageMyMessage(202, version, Encoding.UTF8.GetBytes("{\"b\":2}"));
                var split = SocketCalculate.PackageMyMessage(203, version, Encoding.UTF8.GetBytes("{\"c\":3}"));
                var wrongCheck = SocketCalculate.PackageMyMessage(201, version, Encoding.UTF8.GetBytes("{\"d\":4}"));
                // Byte 20 is the low byte of the check field, so this packet no longer carries
                // packCheck.
                wrongCheck[20]++;

                // Two packets arrive in one send and must be split. The third comes in two pieces
                // 200 ms apart, with frames running between, so it must wait in a buffer until it
                // is whole.
                server.Send(first.Concat(second).ToArray());
                server.Send(split.Take(10).ToArray());
                Host.RunUntil(() => false, 200);
                server.Send(split.Skip(10).ToArray());
                server.Send(wrongCheck);
                Assert.True(Host.RunUntil(() => log.Text.Contains("生效消息")));

                // Each good packet reaches Lua once and in order, while the one with the bad check
                // never does.
                Assert.Equal("201{\"a\":1};202{\"b\":2};203{\"c\":3};", Host.LuaValue("got"));
                // The C# listener is registered only for "201", so it hears the first packet
                // alone.
                Assert.Equal(new[] { "201:{\"a\":1}" }, listener.heard);
            }
            finally
            {
                Singleton<EventMgr>.Instance.RemoveListener(listener, "201");
                GameSocket.Instance.CloseSocket();
            }
        }
    }

    class Listener : IEventListener
    {
        public readonly System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();

        public bool HandleEvent(string eventName, object eventData1 = null, object eventData2 = null, object eventData3 = null)
        {
            heard.Add(eventName + ":" + eventData1);
            return true;
        }
    }

    [Fact]
    public void HeartbeatReachesTheServerEveryHeartFrequency()
    {
        // A period of 1, and the 700–1500 ms range below expects consecutive heartbeats about a
        // second apart.
        GlobalData.HeartFrequency = 1;
        using (var server = new GameServer())
        {
            try
            {
                Connect(server.Address);
                Next(server, GlobalData.MsgID.msg_1);
                // Two heartbeats are consumed so the clock starts right after one and times the
                // gap to the next.
                Next(server, GlobalData.MsgID.msg_1);
                var clock = System.Diagnostics.Stopwatch.StartNew();
                Next(server, GlobalData.MsgID.msg_1);
                Assert.InRange(clock.ElapsedMilliseconds, 700, 1500);
            }
            finally
            {
                // Put back to 5 so later tests do not get frequent heartbeats.
                GlobalData.HeartFrequency = 5;
                GameSocket.Instance.CloseSocket();
            }
        }
    }

    // Dropped by the server with nothing pending or in the middle of a message, or closed here (logout) while a
    // receive is pending: each is reported well before the next heartbeat would find it.
    [Theory]
    [InlineData(0, false)]
    [InlineData(10, false)]
    [InlineData(0, true)]
    public void ADroppedConnectionIsCheckedOnTheNextFrameAndCloseSocketCloses(int pendingBytes, bool closedHere)
    {
        using (var server = new GameServer())
        {
            Connect(server.Address);
            // Lets the connection settle before the disconnect hook is installed.
            Host.RunUntil(() => false, 200);
            Host.Lua.DoString("broken = nil function Game.CheckConnectIsBreak(scene) broken = scene end");
            // A pendingBytes value of 10 leaves a partial header waiting on the client, and 0
            // sends nothing.
            server.Send(SocketCalculate.PackageMyMessage(201, GlobalData.GameConfig.version, null).Take(pendingBytes).ToArray());
            Host.RunUntil(() => false, 100);
            if (closedHere)
                GameSocket.Instance.CloseSocket();
            else
                server.DropClient();
            // 2 s is well under the default period of 5, so the break must be noticed without
            // waiting for a heartbeat.
            Assert.True(Host.RunUntil(() => Host.LuaValue("broken") != null, 2000));
            Assert.Equal(UnityEngine.SceneManagement.SceneManager.GetActiveScene(), Host.LuaValue("broken"));

            // In the closedHere case this closes the socket a second time, and that must still
            // leave it disconnected.
            GameSocket.Instance.CloseSocket();
            Assert.False(GameSocket.Instance.IsConnect());
        }
    }
}
