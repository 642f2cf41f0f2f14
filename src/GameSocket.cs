/*
 * Unity component that owns the static socket connection and bridges its events to Lua. Awake
 * publishes the instance. Start parses a comma-separated list of host:port entries into parallel
 * IP and port arrays. StartConnectServer then creates SocketClass and starts it with this
 * component's connect, send and receive callbacks. Update pumps socketClass every frame, so queued
 * connect results and packets reach callBackConnect and callBackReceive on the main thread. Valid
 * packets go both to EventMgr listeners and to Lua's Game.GlobalMsgHandler. A disconnect only sets
 * a flag, and the next Update turns it into a Lua Game.CheckConnectIsBreak call.
 */
using UnityEngine;
using SocketConnection;
using System.Net.Sockets;
using LuaInterface;
using System;
using LuaFramework;

public class GameSocket : MonoBehaviour
{
    private static GameSocket _instance;
    /// <summary>
    /// Set in Awake and null before it, so other scripts should read Instance no earlier than
    /// Start.
    /// </summary>
    public static GameSocket Instance
    {
        get
        {
            return _instance;
        }
    }

    //全局接口
    public static SocketConnection.SocketClass socketClass;

    //socket 连接成功委托
    private LuaFunction _socketConnectServerFinish;

    //指向一个服务端地址 只是调试时用
    private string debugIpAddress   = "203.0.113.10:10002";   //测试    IP

    // 服务器IP数组
    private string[]    serverIpArray;
    // 服务器端口数组
    private string[]    serverPortArray;
    // 服务器IP 数量
    private int         maxIpNum;
    // 首先试探连接服务器IP 索引
    public int          curIpIndex;
    private bool        bIPAddress;

    // 断线检测
    private bool        isConnectedBreak = false;

    private void Awake()
    {
        // CallBackColse in the socket layer reaches this component through Instance, so Instance
        // must be set before any connection starts.
        _instance = this;           //必须在Awake 赋值
    }

    void Start()
    {
        // 调试用
        if (!string.IsNullOrEmpty(debugIpAddress))
        {
            // Empty entries from stray commas are dropped, so a single host:port string gives one
            // IP slot.
            string[] ipAddresses = debugIpAddress.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Passing the parsed count as ipNum sizes both arrays to exactly the entries found.
            SetIpAddressAndPort(ipAddresses.Length, ipAddresses);
        }
        else
        {
        }
    }

    void Update()
    {
        // Pumping the socket here moves its queued connect and receive results onto Unity's main
        // thread.
        if (socketClass != null)
        {
            socketClass.Update();
        }

        // 断开
        if (isConnectedBreak)
        {
            // The flag can be set from socket threads, so the Lua call is deferred to Update.
            // Clearing it first runs the check once per set, and a later close report sets it
            // again.
            isConnectedBreak = false;

            // 获取当前场景 并查看重连提示
            var currenScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

            LuaFramework.Util.CallMethod("Game", "CheckConnectIsBreak", currenScene);
        }
    }

    /// <summary>
	/// 设置IP 和 Port 
	/// </summary>
	/// <param name="ipNum"></param>
	/// <param name="ipAddress"></param>
	public void SetIpAddressAndPort(int ipNum, string[] ipAddress)
    {
        // ipNum sizes the arrays while the loop runs over ipAddress.Length, so ipNum must be at
        // least the entry count. Each entry must split on ':' into a host part and a port part.
        maxIpNum = ipNum;

        serverIpArray = new string[ipNum];
        serverPortArray = new string[ipNum];

        for (int i = 0; i < ipAddress.Length; i++)
        {
            string[] ipParts = ipAddress[i].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            serverIpArray[i] = ipParts[0];
            serverPortArray[i] = ipParts[1];
        }
    }

    /// <summary>
    /// 建立服务端链接
    /// </summary>
    public void StartConnectServer(string ipAddress, LuaFunction connectedCallBack = null)
    {
        // The given host:port overwrites slot 0, so the arrays must already exist from
        // SetIpAddressAndPort in Start. The connection itself uses the slot at curIpIndex, which
        // callBackConnect resets to 0 on success.
        string[] ipParts = ipAddress.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        serverIpArray[0] = ipParts[0];
        serverPortArray[0] = ipParts[1];

        debug.Log(string.Format("StartConnectServer ip:{0} port: {1}", serverIpArray[0], serverPortArray[0]));

        // Kept so callBackConnect can report the result to Lua; with null, no result is reported.
        _socketConnectServerFinish = connectedCallBack;

        // Replaces any earlier static instance. The port string must parse as an int, or int.Parse
        // throws.
        socketClass = new SocketConnection.SocketClass(serverIpArray[curIpIndex], int.Parse(serverPortArray[curIpIndex]), true, bIPAddress);

        // ipIsEnable is false when the host couldn't be parsed or resolved. Lua then gets false at
        // once, and no socket is created.
        if (socketClass.ipIsEnable)
        {
            // No close callback is passed, so SocketClass.Update skips GetOnecColse. Disconnects
            // reach this class through callBackSocketClose instead.
            socketClass.StartSocket(callBackConnect, callBackSend, callBackReceive, null);
        }
        else if (_socketConnectServerFinish != null)
        {
            _socketConnectServerFinish.Call(false);
        }
    }

    public void CloseSocket()
    {
        // Requires StartConnectServer to have run, because socketClass is null before that. Unlike
        // SocketClass.CloseSocket, this doesn't call CallBackColse itself.
        socketClass.CloseSocketByLoginOut();
    }

    /// <summary>
    /// socket 连接状态
    /// </summary>
    public bool IsConnect()
    {
        if (socketClass == null)
        {
            return false;
        }
        return socketClass.IsConnect();
    }

    /// <summary>
    /// 收到服务端连接申请
    /// </summary>
    public void callBackConnect(ConnectErrorType cet)
    {
        // Delivered on the main thread through SocketClass.Update; ConnectErrorType values other
        // than these two are ignored.
        if (cet == ConnectErrorType.ConnectSuccess)
        {
            debug.Log("链接成功"+DateTime.Now);
            // Reset so the next StartConnectServer connects through slot 0 again.
            curIpIndex = 0;
            if (_socketConnectServerFinish != null)
            {
                _socketConnectServerFinish.Call(true);
            }
        }
        else if (cet == ConnectErrorType.ConnectError)
        {
            debug.Log("服务端拒绝链接申请");

            if (_socketConnectServerFinish != null)
            {
                _socketConnectServerFinish.Call(false);
            }
        }
    }
    /// <summary>
    /// 发送消息成功回调
    /// </summary>
    public void callBackSend()
    {
        debug.Log("发送成功回调" + DateTime.Now);
    }
    /// <summary>
    /// 收到消息回调
    /// </summary>
    /// <param name="byteMessage"></param>
    public void callBackReceive(byte[] byteMessage)
    {
        // Unpacking throws FormatException on a bad length field. The exception propagates to
        // GetOnecMsg, which logs it and drops the packet.
        var ms = SocketConnection.SocketCalculate.UnzipMyMessage(byteMessage);
       
        // Packets whose check field differs from GameConfig.packCheck are logged as errors and not
        // dispatched.
        if (ms.check == GlobalData.GameConfig.packCheck)
        {
            var msg = ComClass.ByteToString(ms.Data);

            debug.Log("接收回调_ID==" + ms.MainID + " MsgData: " + msg);

            // The decimal MainID is the event name, so a packet with MainID 5 fires the event "5".
            // Every valid packet reaches both the C# listeners and Lua.
            Singleton<EventMgr>.Instance.SendEvent(ms.MainID.ToString(), msg);

            Util.CallMethod("Game", "GlobalMsgHandler", ms.MainID, msg);

        }
        else
        {
            debug.LogError("生效消息");
        }
    }

    public void callBackSocketClose()
    {
        debug.LogError("检测到socket已经断开： " + DateTime.Now);
        // Can run on socket worker threads, so this only sets the flag and Update does the rest.
        isConnectedBreak = true;
    }

    void OnDestroy()
    {
        debug.Log("Game Socket Destroy!");

        // mySocket stays null until StartSocket runs, so both checks are needed.
        if (socketClass != null && socketClass.socketStruct.mySocket != null)
        {
            socketClass.socketStruct.mySocket.Close();
        }
    }


}
