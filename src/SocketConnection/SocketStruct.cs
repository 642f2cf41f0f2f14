/*
 * Plain data for the socket connection: the connection state with its send and receive queues and
 * heartbeat thread, a message with main id, check value and body, the six-int packet header, the
 * callback delegate types, and the error kinds passed to the connect and close callbacks.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace SocketConnection
{
    /// <summary>
    /// Being a struct, it is copied on assignment, but the copies still share the same Socket,
    /// lists and Thread objects.
    /// </summary>
    public struct SocketStruct
    {
        public IPAddress ipAdd;
        public int port;
        public Socket mySocket;
        public List<byte[]> lst_bySendMsg;
        public List<byte[]> lst_byReceiveMsg;
        // 心跳线程
        public Thread sendMsgTrd;
    }

    public struct MessageStruct
    {
        public int MainID;
        public int check;
        public byte[] Data;
    }

    /// <summary>
    /// 消息头 24字节
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ServerPackHead
    {
        /// <summary>
        /// Sequential layout keeps these fields in declared order, six 4-byte ints.
        /// </summary>
        public int length;
        public int version1;
        public int version2;
        public int version3;
        public int mainID;
        public int check;
    }

    public class socketDelegate
    {
        public delegate void dCallBackConnect(ConnectErrorType cet);
        public delegate void dCallBackSend();
        public delegate void dCallBackReceive(byte[] byteMessage);
        public delegate void dCallBackColse(ConnectErrorType cet);
    }

    public enum ConnectErrorType
    {
        None,
        ConnectSuccess,
        ConnectError,
        CloseSocket,
        SendMsgError0,
        SendMsgError1,
        ReceiveMsgError0,
        ReceiveMsgError1,
    }
}
