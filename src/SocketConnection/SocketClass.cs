/*
 * Client socket that GameSocket drives. The constructor resolves the target to one IPAddress: it
 * takes the text directly when it parses as an address, otherwise the first DNS result. It records
 * success in ipIsEnable. StartSocket stores the callbacks, creates the send and receive lists, and
 * begins an asynchronous TCP connect over IPv4 or IPv6. Update must run every frame to deliver
 * queued connect, receive and close results. SendOneceMsg packs each message with the configured
 * version and hands it to the send path in SocketClassHelp.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace SocketConnection
{
    /// <summary>
    /// 包装了几个接收
    /// </summary>
    public class SocketClass : SocketClassHelp
    {

        /// <summary>
        /// False when the host failed to parse or resolve. Callers check it before StartSocket,
        /// which reads the resolved address.
        /// </summary>
        public bool ipIsEnable = false;

        /// IPv6 support
        public SocketClass(string ip, int port, bool bDebugLog, bool bIpAddress)
        {
            debugLog = bDebugLog;
            try
            {
                // A literal IPv4 or IPv6 address is used as is, without a DNS lookup.
                if (IPAddress.TryParse(ip, out socketStruct.ipAdd))
                {

                }
                else
                {
                    IPHostEntry entry = Dns.GetHostEntry(ip);
                    Log("address listcount=" + entry.AddressList.Length);
                    // Only the first resolved address is used, whatever its family. An empty list
                    // throws here and lands in the catch.
                    socketStruct.ipAdd = entry.AddressList[0];
                }
                Log("ip = " + socketStruct.ipAdd.ToString() + " port = " + port);
                if (socketStruct.ipAdd.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    LogError("ipv6 socket");
                }

                ipIsEnable = true;
            }
            catch (Exception ex)
            {
                ipIsEnable = false;
                LogError("Ip无法使用 请检查__" + ip +ex.Message);
                // Returns before the port is stored, so after a failure only ipIsEnable is
                // meaningful.
                return; 
            }

            socketStruct.port = port;
        }


        public void StartSocket(socketDelegate.dCallBackConnect _callBackConnect,
            socketDelegate.dCallBackSend _callBackSend,
            socketDelegate.dCallBackReceive _callBackReceive,
            socketDelegate.dCallBackColse _callBackColse)
        {
            dCallBackConnect = _callBackConnect;
            dCallBackSend = _callBackSend;
            dCallBackReceive = _callBackReceive;
            dCallBackColse = _callBackColse;

            // Both lists are created here. SendOneceMsg locks the send list, so it throws if
            // called before StartSocket.
            socketStruct.lst_bySendMsg = new List<byte[]>();
            socketStruct.lst_byReceiveMsg = new List<byte[]>();
            
            // AF_INET
            if (socketStruct.ipAdd.AddressFamily == AddressFamily.InterNetwork)
            {
                socketStruct.mySocket = new Socket(AddressFamily.InterNetwork,
                    SocketType.Stream,
                    ProtocolType.Tcp);

                // The socket is passed as the state object, and the result arrives in
                // SocketClassHelp.callBackConnect off the main thread.
                socketStruct.mySocket.BeginConnect(socketStruct.ipAdd,
                    socketStruct.port,
                    callBackConnect, socketStruct.mySocket);
            }

            // AF_INET6
            if (socketStruct.ipAdd.AddressFamily == AddressFamily.InterNetworkV6)
            {
                socketStruct.mySocket = new Socket(AddressFamily.InterNetworkV6,
                    SocketType.Stream,
                    ProtocolType.Tcp);

                socketStruct.mySocket.BeginConnect(socketStruct.ipAdd,
                    socketStruct.port,
                    callBackConnect, socketStruct.mySocket);
            }
        }

        /// <summary>
        /// Each step runs only when its callback was supplied, in the order connect, receive,
        /// close.
        /// </summary>
        public void Update()
        {
            if (dCallBackConnect != null)
            {
                GetOneConnect();
            }
            if (dCallBackReceive != null)
            {
                GetOnecMsg();
            }
            if (dCallBackColse != null)
            {
                GetOnecColse();
            }
        }

        public void SendOneceMsg(int mainID, byte[] data = null)
        {
            // The lock serialises packing and BeginSend between callers of this method; the
            // heartbeat thread sends without it.
            lock (socketStruct.lst_bySendMsg)
            {
                SendMsgFunction(PackageMyMessage(mainID, GlobalData.GameConfig.version, data));
            }
        }

        public void CloseSocket(int timeout = 0)
        {
            // The close is reported before the socket closes, and reporting it also aborts the
            // heartbeat thread.
            CallBackColse(ConnectErrorType.CloseSocket);
            if (timeout > 0)
            {
                // Socket.Close(timeout) waits up to timeout seconds for queued data to be sent.
                socketStruct.mySocket.Close(timeout);
            }
            else
            {
                socketStruct.mySocket.Close();
            }
        }

        // 登出游戏关闭socket
        public void CloseSocketByLoginOut()
        {
            socketStruct.mySocket.Close();
        }

        public override bool IsConnect()
        {
            return base.IsConnect();
        }
    }
}
