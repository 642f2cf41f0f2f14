/*
 * Tests the services outside the socket: WebService posting to a local HttpListener that echoes,
 * EventMgr delivering local messages to Model_DataBase subclasses, Main registering a model, and a
 * model's row storage. RoomModel is a minimal model that listens on the "RoomModel" id and records
 * what it hears. The tests expect a model to start listening when constructed and to stop on
 * Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using LitJson;
using UnityEngine;
using Xunit;

public class UnityTests
{
    class RoomModel : Model_DataBase
    {
        public readonly List<string> heard = new List<string>();

        public override void RegisterListener()
        {
            Singleton<EventMgr>.Instance.AddListener(this, "RoomModel");
        }

        public override void RemoveListener()
        {
            Singleton<EventMgr>.Instance.RemoveListener(this, "RoomModel");
        }

        public override bool HandleEvent(string eventName, object eventData1 = null, object eventData2 = null, object eventData3 = null)
        {
            heard.Add(eventName + ":" + eventData1);
            return true;
        }

        /// <summary>
        /// Exposes SaveData, which the test cannot call from outside the model.
        /// </summary>
        public void Save(object[] rows)
        {
            SaveData<RoomData>(rows);
        }
    }

    static void Echo(System.IAsyncResult result)
    {
        var server = (HttpListener)result.AsyncState;
        HttpListenerContext context;
        try
        {
            context = server.EndGetContext(result);
            // The next accept is queued before this request is handled, so later requests are
            // served too. Once the test closes the listener, EndGetContext throws and the chain
            // stops.
            server.BeginGetContext(Echo, server);
        }
        catch (System.Exception)
        {
            return; // the test closed the listener
        }
        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
        // The reply is the request body in both cases; only the status code differs.
        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/fail" ? 500 : 200;
        var reply = System.Text.Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(reply, 0, reply.Length);
        context.Response.Close();
    }

    [Fact]
    public void WebServicePostsTheJsonAndCallsBackWithTheReplyButNotOnAnError()
    {
        var url = "http://127.0.0.1:" + Host.FreePort() + "/";
        var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // echoes what it receives; /fail answers 500
        server.BeginGetContext(Echo, server);
        try
        {
            string answer = null;
            Singleton<WebService>.Instance.SendServerData(url + "echo", JsonMapper.ToObject("{\"room\":\"8888\"}"), s => answer = s);
            Assert.True(Host.RunUntil(() => answer != null));
            Assert.Equal("{\"room\":\"8888\"}", answer);

            using (var log = new LogCapture())
            {
                answer = null;
                Singleton<WebService>.Instance.SendServerData(url + "fail", JsonMapper.ToObject("{}"), s => answer = s);
                // On the 500 the service logs the error. The extra 100 ms of frames gives a late
                // callback time to show up before the check that none came.
                Assert.True(Host.RunUntil(() => log.Text.Contains("error is: ")));
                Host.RunUntil(() => false, 100);
                Assert.Null(answer);
            }
        }
        finally
        {
            server.Close();
        }
    }

    [Fact]
    public void LocalMessagesReachTheListenersOfTheirIdUntilTheModelIsDestroyed()
    {
        var first = new RoomModel();
        var second = new RoomModel();
        SendServerMsg.SendLocalMsg("RoomModel", "8888");
        SendServerMsg.SendLocalMsg("OtherModel", "1");
        // After Destroy the first model misses "9999", and "OtherModel" reaches neither model.
        first.Destroy();
        SendServerMsg.SendLocalMsg("RoomModel", "9999");
        second.Destroy();

        Assert.Equal(new[] { "RoomModel:8888" }, first.heard);
        Assert.Equal(new[] { "RoomModel:8888", "RoomModel:9999" }, second.heard);
    }

    [Fact]
    public void MainStartCreatesTheRoomModel()
    {
        Host.Start();
        int before, after;
        using (var log = new LogCapture())
        {
            SendServerMsg.SendLocalMsg("CreateRoomMesgID", "");
            // Counts the responders that log for CreateRoomMesgID before another Main starts; the
            // extra Main must add exactly one.
            before = log.Count("Model_DHCGameCreateRoomMesgID");
        }
        new GameObject("Main").AddComponent<Main>();
        MonoBehaviour.RunFrame();
        using (var log = new LogCapture())
        {
            SendServerMsg.SendLocalMsg("CreateRoomMesgID", "");
            after = log.Count("Model_DHCGameCreateRoomMesgID");
        }
        Assert.Equal(before + 1, after);
    }

    [Fact]
    public void SavedRowsComeBackAsDataObjects()
    {
        var model = new RoomModel();
        model.Save(new object[]
        {
            new Hashtable { { "RoomCode", "8888" }, { "PlayerType", "host" } },
            new Hashtable { { "RoomCode", "9999" }, { "PassWordRight", "yes" } },
        });
        var rooms = model.GetData<RoomData>();
        // Rows map onto RoomData by key. The second row lacks PlayerType and gets "", while
        // PassWordRight is filled from its own key.
        Assert.Equal(new[] { "8888", "9999" }, new[] { rooms[0].RoomCode, rooms[1].RoomCode });
        Assert.Equal(new[] { "host", "" }, new[] { rooms[0].PlayerType, rooms[1].PlayerType });
        Assert.Equal("yes", rooms[1].PassWordRight);
        // A type that was never saved gives null, not an empty result.
        Assert.Null(model.GetData<Model_DataBase.DataBase>());
        model.Destroy();
    }
}
