/*
 * Core of the socket client: it handles the connect result, runs a heartbeat sender, reassembles
 * length-prefixed packets, and reports closes. Network callbacks run off Unity's main thread and
 * only store results, in ConnectType, the locked receive list and ColseType. The Get methods,
 * called from Update, read those and invoke the user delegates on the main thread. After a
 * successful connect, receiving begins and a dedicated thread sends a bodiless msg_1 packet every
 * HeartFrequency seconds while the socket reports connected. Each send or receive failure goes
 * through CallBackColse, which records the cause, notifies GameSocket and aborts the heartbeat
 * thread.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Threading;


namespace SocketConnection
{
    public class SocketClassHelp : SocketCalculate
    {
        // 收消息包长度
        private const int receiveMsgLength = 2048;

        public SocketStruct socketStruct;
        public socketDelegate.dCallBackConnect dCallBackConnect;
        public socketDelegate.dCallBackSend dCallBackSend;
        public socketDelegate.dCallBackReceive dCallBackReceive;
        public socketDelegate.dCallBackColse dCallBackColse;

        /// <summary>
        /// One receive buffer, cleared and reused for every read. A packet longer than 2048 bytes
        /// arrives over several reads, and MsgAdd joins them.
        /// </summary>
        private byte[] sBuffer = new byte[receiveMsgLength];
        /// <summary>
        /// Holds the 4-byte length prefix taken from the start of a new packet.
        /// </summary>
        private byte[] bMsgLength = new byte[4];

        //从一条消息里拆出来的消息组
        private ConnectErrorType ConnectType;
        /// <summary>
        /// The packet being assembled. Null means the next bytes begin a new packet; otherwise they
        /// continue this one.
        /// </summary>
        private byte[] AllMsg;

        /// <summary>
        /// Bytes left over after a complete packet in the same read. While this is non-null, they
        /// are parsed before another read is issued.
        /// </summary>
        private byte[] bStickPackage;
        /// <summary>
        /// msgLength is the total length of the packet being parsed. pendingMsgLength carries that
        /// length across reads while the packet is incomplete.
        /// </summary>
        private int msgLength;
        private int pendingMsgLength;

        /// <summary>
        /// True from a successful connect until the first close report, which is what limits
        /// ColseType to one recorded cause.
        /// </summary>
        protected bool NowSocketStatus = false;

        private ConnectErrorType ColseType;

        /// <summary>
        /// 连接判断 
        /// </summary>
        /// <param name="ar"></param>
        protected void callBackConnect(IAsyncResult ar)
        {
            // Runs off the main thread from BeginConnect and only stores the outcome;
            // GetOneConnect delivers it on the next Update.
            try
            {
                Log("收到链接回调... " + IsConnect());

                if (!IsConnect())
                {
                    LogError("服务端拒绝链接申请...");
                    ConnectType = ConnectErrorType.ConnectError;
                }
                else
                {
                    Log("链接成功");
                    // 链接成功开始准备收发消息
                    ReceiveMsgFunction();
                    ConnectType = ConnectErrorType.ConnectSuccess;

                    NowSocketStatus = true;

                    socketStruct.mySocket.EndConnect(ar);
                    // 准备发送消息
                    socketStruct.sendMsgTrd = new Thread(SendMsgFunctionNull);
                    socketStruct.sendMsgTrd.Start();
                }
            }
            catch (Exception e)
            {
                LogError("callBackConnect == " + e.Message);
            }
        }

        /// <summary>
        /// 连接回调函数
        /// </summary>
        protected void GetOneConnect()
        {
            // None is the idle value, and resetting it after the call delivers each result once.
            if (ConnectType != ConnectErrorType.None)
            {
                dCallBackConnect(ConnectType);
                ConnectType = ConnectErrorType.None;
            }
        }

        protected void SendMsgFunctionNull()
        {
            // A header-only packet with ID msg_1 and no body, so it is never encrypted. It is
            // built once and resent on every beat.
            byte[] sendMsgNull = PackageMyMessage(GlobalData.MsgID.msg_1, GlobalData.GameConfig.version, null);
            
            // 持续进行发送
            while (IsConnect())
            {   
                try
                {
                    //防止断线重连出现错误
                    socketStruct.mySocket.BeginSend(sendMsgNull, 0, sendMsgNull.Length, SocketFlags.None, SendMsgFunctionCallBack, socketStruct.mySocket);
                }
                catch (Exception e)
                {
                    LogError("SendMsgFunctionNull == " + e);
                    CallBackColse(ConnectErrorType.SendMsgError0, e);                
                    // Returning here stops the heartbeat after one close report instead of two.
                    return;
                }

                // Waits HeartFrequency seconds between beats; a value of 5 sends one heartbeat
                // every 5 seconds.
                Thread.Sleep(GlobalData.HeartFrequency * 1000);
            }

            // Reached once IsConnect turns false, so the loop ending is itself reported as a
            // close.
            CallBackColse(ConnectErrorType.SendMsgError0);
        }

        /// <summary>
        /// 发送具体消息函数
        /// </summary>
        protected void SendMsgFunction(byte[] sendB)
        {
            try
            {
                // Errors that BeginSend raises at once, as on a closed socket, are reported as
                // SendMsgError0. Errors in completing the send come back as SendMsgError1 in the
                // callback.
                socketStruct.mySocket.BeginSend(sendB, 0, sendB.Length, SocketFlags.None, SendMsgFunctionCallBack, socketStruct.mySocket);
            }
            catch (Exception e)
            {
                LogError("SendMsgFunction == " + e);
                CallBackColse(ConnectErrorType.SendMsgError0, e);
            }
        }

        private void SendMsgFunctionCallBack(IAsyncResult ar)
        {
            try
            {
                SocketError errorCode;
                // A non-success SocketError is reported as a close. On success, dCallBackSend runs
                // on this background thread, not the main thread.
                socketStruct.mySocket.EndSend(ar, out errorCode);
                if (errorCode != SocketError.Success)
                    CallBackColse(ConnectErrorType.SendMsgError1, errorCode);
                else if (dCallBackSend != null)
                    dCallBackSend();
            }
            catch (Exception e)
            {
                CallBackColse(ConnectErrorType.SendMsgError1, e);
            }
        }

        /// <summary>
        /// 开始接收消息
        /// </summary>
        void ReceiveMsgFunction()
        {
            ClearAllArray(sBuffer);

            if (IsConnect())
            {
                // The result arrives in ReceiveMsgCallFunction, and sBuffer serves as both target
                // and state object.
                socketStruct.mySocket.BeginReceive(sBuffer, 0, sBuffer.Length, SocketFlags.None, ReceiveMsgCallFunction, sBuffer);
            }
            else
            {
                CallBackColse(ConnectErrorType.ReceiveMsgError0);
            }
        }

        private void ReceiveMsgCallFunction(IAsyncResult ar)
        {
            try
            {
                // EndReceive returns the byte count, which limits how much of sBuffer MsgAdd
                // consumes.
                ReceiveMsgFunctionCallBack(sBuffer, socketStruct.mySocket.EndReceive(ar));
            }
            catch (Exception e)
            {
                CallBackColse(ConnectErrorType.ReceiveMsgError1, e);
            }
        }

        private void ReceiveMsgFunctionCallBack(byte[] _sBuffer, int _length)
        {
            try
            {
                // Zero bytes means the server closed the connection, so receiving stops and the
                // close is reported.
                if (_length <= 0)
                {
                    CallBackColse(ConnectErrorType.ReceiveMsgError0);
                    return;
                }
                else
                {
                    // MsgAdd returns true once AllMsg holds a whole packet. The packet is queued
                    // under the list's lock because GetOnecMsg removes items on the main thread.
                    if (MsgAdd(_sBuffer, _length, ref AllMsg))
                    {
                        lock (socketStruct.lst_byReceiveMsg)
                        {
                            socketStruct.lst_byReceiveMsg.Add(AllMsg);
                            // Reset so the next bytes start a new packet.
                            AllMsg = null;
                        }
                    }
                }

                // Leftover bytes are parsed recursively before the next BeginReceive. For example,
                // a 100-byte read holding packets of 40 and 60 bytes queues the 40, then recurses
                // with the remaining 60 and queues those.
                if (bStickPackage == null)
                {
                    ReceiveMsgFunction();
                }
                else
                {
                    ReceiveMsgFunctionCallBack(bStickPackage, bStickPackage.Length);
                }

            }
            catch (Exception e)
            {
                CallBackColse(ConnectErrorType.ReceiveMsgError1, e);
            }
        }

        /// <summary>
        /// Appends length new bytes to the partial packet in outMsg, or starts a new packet from
        /// them, and returns true once outMsg holds exactly one whole packet. A new packet's first
        /// four bytes give its total length, including those four bytes. Take a 3000-byte packet
        /// read in 2048-byte chunks: the first call keeps 2048 bytes, saves 3000 in
        /// pendingMsgLength and returns false. The next call adds 952 bytes, reaches 3000 and
        /// returns true. Bytes past the packet end go to bStickPackage.
        /// </summary>
        private bool MsgAdd(byte[] getMsg, int length, ref byte[] outMsg)
        {
            if (outMsg != null)
            {
                byte[] newBy = new byte[outMsg.Length + length];
                Copy(outMsg, 0, newBy, 0, outMsg.Length);
                Copy(getMsg, 0, newBy, outMsg.Length, length);
                // The expected total comes from pendingMsgLength, saved when this packet was first
                // found incomplete.
                msgLength = pendingMsgLength;
                length = newBy.Length;

                if (length > msgLength)
                {
                    outMsg = new byte[msgLength];
                    Copy(newBy, outMsg, msgLength);

                    bStickPackage = new byte[length - msgLength];
                    Copy(newBy, msgLength,
                        bStickPackage, 0, bStickPackage.Length);
                    return true;
                }
                else
                {
                    outMsg = new byte[length];
                    Copy(newBy, outMsg, length);
                    bStickPackage = null;
                    if (length == msgLength)
                    {
                        return true;
                    }
                    else if (length < msgLength)
                    {
                        pendingMsgLength = msgLength;
                        return false;
                    }
                }
            }
            else
            {
                Copy(getMsg, 0, bMsgLength, 0, bMsgLength.Length);

                msgLength = byteToInt(bMsgLength);

                // Rejects a length below 4, which couldn't even hold its own prefix.
                // ReceiveMsgFunctionCallBack catches the FormatException and reports it as
                // ReceiveMsgError1.
                if (msgLength < bMsgLength.Length)
                {
                    throw new FormatException("Invalid message length: " + msgLength);
                }

                if (length > msgLength)
                {
                    outMsg = new byte[msgLength];
                    Copy(getMsg, outMsg, msgLength);

                    bStickPackage = new byte[length - msgLength];
                    Copy(getMsg, msgLength,
                        bStickPackage, 0, bStickPackage.Length);
                    return true;
                }
                else
                {
                    outMsg = new byte[length];
                    Copy(getMsg, outMsg, length);
                    bStickPackage = null;
                    if (length == msgLength)
                    {
                        return true;
                    }
                    else if (length < msgLength)
                    {
                        pendingMsgLength = msgLength;
                        return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 取单条消息
        /// </summary>
        protected void GetOnecMsg()
        {
            // Delivers at most one packet per call, so a burst of 10 packets needs 10 Updates to
            // drain.
            if (socketStruct.lst_byReceiveMsg != null && socketStruct.lst_byReceiveMsg.Count > 0)
            {
                lock (socketStruct.lst_byReceiveMsg)
                {
                    try
                    {
                        //除去无效消息
                        if (socketStruct.lst_byReceiveMsg[0].Length >= 12)
                        {
                            int length = socketStruct.lst_byReceiveMsg[0].Length;
                            // The callback gets its own copy of the packet.
                            byte[] bTemporary = new byte[length];
                            Copy(socketStruct.lst_byReceiveMsg[0], 0, bTemporary, 0, length);
                            // Runs while holding the list's lock, so the receive thread can't
                            // queue new packets until the callback returns.
                            dCallBackReceive(bTemporary);
                        }
                    }
                    catch (Exception e1)
                    {
                        LogError(e1);
                    }

                    // Removed whether the callback succeeded or threw, so a failing packet isn't
                    // retried.
                    socketStruct.lst_byReceiveMsg.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// 断开连接回调
        /// </summary>
        /// <param name="cet"></param>
        /// <param name="errorObj"></param>
        protected void CallBackColse(ConnectErrorType cet, object errorObj = null)
        {
            LogError("判断到断开链接 " + cet + "_" + NowSocketStatus);
            // Only the first report after a connect stores its cause. Every report still notifies
            // GameSocket and aborts the heartbeat thread.
            if (NowSocketStatus)
            {
                NowSocketStatus = false;
                if (errorObj != null)
                    LogError(errorObj);
                ColseType = cet;
            }

            // Requires GameSocket.Instance to exist. This runs on whichever thread hit the
            // failure.
            GameSocket.Instance.callBackSocketClose();

            // When the heartbeat thread itself reports the close, this aborts it from within.
            if (socketStruct.sendMsgTrd != null)
                socketStruct.sendMsgTrd.Abort();
        }

        protected void GetOnecColse()
        {
            // Runs on the main thread from Update and delivers each recorded cause once.
            if (ColseType != ConnectErrorType.None)
            {
                dCallBackColse(ColseType);
                ColseType = ConnectErrorType.None;
            }
        }

        /// <summary>
        /// connected to server
        /// </summary>
        public virtual bool IsConnect()
        {
            if (socketStruct.mySocket == null)
            {
                return false;
            }

            // Socket.Connected reflects the last I/O operation, so it can stay true after the peer
            // is gone until a send or receive fails.
            return socketStruct.mySocket.Connected;
        }
    }
}
