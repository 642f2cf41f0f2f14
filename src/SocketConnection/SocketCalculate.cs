/*
 * Byte-level helpers for the socket layer, chiefly the packet format. PackageMyMessage builds the
 * packet: a 4-byte length slot, three version ints, the message ID and a check value, then an
 * optional body that is AES-encrypted when enabled. It writes the total length into the first four
 * bytes last. UnzipMyMessage reads the ID at offset 16 and the check at offset 20, validates the
 * length, and decrypts the body. The other members convert UTF-8 text, copy arrays, and convert
 * ints to bytes and back for the receive path in SocketClassHelp.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace SocketConnection
{
    public class SocketCalculate : Socketdebug
    {
        /// <summary>
        /// Four zero bytes that reserve the length slot at the front of each packet.
        /// </summary>
        private static readonly byte[] b4null = new byte[4];

        // 字符串转换为字节
        public static byte[] String2Byte(string str)
        {
            if (str == null)
            {
                return null;
            }
            return Encoding.UTF8.GetBytes(str);
        }
        // 字节转换为字符串
        public static string Byte2String(byte[] b)
        {
            return Encoding.UTF8.GetString(b);
        }
        // 数组copy
        public static void Copy(Array sourceArray, Array destinationArray, int length)
        {
            Array.Copy(sourceArray, destinationArray, length);
        }
        // 数组copy
        public static void Copy(Array sourceArray, int sourceIndex, Array destinationArray, int destinationIndex, int length)
        {
            // Skips the copy without error when either array is empty or the destination can't
            // hold length elements from destinationIndex. Source bounds are left to Array.Copy,
            // which throws.
            if (sourceArray.Length == 0 || destinationArray.Length == 0 || destinationArray.Length < destinationIndex + length)
            {
                return;
            }

            Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
        }

        // 清空数组
        public static void ClearAllArray(Array array)
        {
            Array.Clear(array, 0, array.Length);
        }


        /// <summary>
        /// 包装一条消息
        /// </summary>
        /// <param name="mainid"></param>
        /// <param name="version"></param>
        /// <param name="data"></param>
        public static byte[] PackageMyMessage(int mainid, string version, byte[] data)
        {
            // version needs at least three dot-separated integers, such as "1.0.2". Something like
            // "1.2" fails on vs[2].
            string[] vs = version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] messageData = ComClass.ConnectBytes(b4null, ComClass.intToByte(int.Parse(vs[0])));
            messageData = ComClass.ConnectBytes(messageData, ComClass.intToByte(int.Parse(vs[1])));
            messageData = ComClass.ConnectBytes(messageData, ComClass.intToByte(int.Parse(vs[2])));
            messageData = ComClass.ConnectBytes(messageData, ComClass.intToByte(mainid));
            messageData = ComClass.ConnectBytes(messageData, ComClass.intToByte(GlobalData.GameConfig.packCheck));

            debug.Log("发送数据 " + mainid);

            // Only the body is encrypted, and the header stays readable. A 5-byte body becomes 16
            // bytes under AES.
            if (GlobalData.bEncryptData && data!=null)
            {
                data = AES.Encrypt(data, GlobalData.ServerAESPassWord);
            }

            if (data != null)
            {
                messageData = ConnectBytes(messageData, data);
            }

            // The length counts the whole packet, including these four bytes. For example, a
            // 24-byte header and a 32-byte body store 56.
            byte[] allDataLengthByte = intToByte(messageData.Length);

            // Overwrites the zero placeholder in bytes 0–3 in machine byte order, the same order
            // byteToInt reads.
            for (int i = 0; i < allDataLengthByte.Length; i++)
            {
                messageData[i] = allDataLengthByte[i];
            }
            return messageData;
        }
        /// <summary>
        /// 解包一条消息
        /// </summary>
        /// <param name="byteMessage"></param> 
        public static MessageStruct UnzipMyMessage(byte[] byteMessage)
        {
            MessageStruct messageStruct = new MessageStruct();
            byte[] cutB = new byte[4];
            //Int Length
            ComClass.MemCpy(cutB, byteMessage, 0, 4, "C");
            int AllLength = ComClass.byteToInt(cutB);

            //MainID
            ComClass.MemCpy(cutB, byteMessage, 0, 16, 4);
            messageStruct.MainID = ComClass.byteToInt(cutB);

            //Check
            ComClass.MemCpy(cutB, byteMessage, 0, 20, 4);
            messageStruct.check = ComClass.byteToInt(cutB);

            //StructSize
            int headSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ServerPackHead));

            // Rejects a length smaller than the header or larger than the bytes received. For
            // example, 500 in a 200-byte buffer throws FormatException.
            if (AllLength < headSize || AllLength > byteMessage.Length)
            {
                throw new FormatException("Invalid message length: " + AllLength);
            }

            // The body is AllLength minus headSize bytes, copied from offset headSize, and any
            // bytes past AllLength are ignored.
            messageStruct.Data = new byte[AllLength - headSize];
            ComClass.MemCpy(messageStruct.Data, byteMessage, 0, headSize, AllLength - headSize);

            // Data is never null after the allocation above. With encryption on, an empty body
            // (AllLength equal to headSize) comes back as null from AES.Decrypt.
            if (GlobalData.bEncryptData && messageStruct.Data!=null)
            {
                messageStruct.Data = AES.Decrypt(messageStruct.Data, GlobalData.ServerAESPassWord);
            }
            
            return messageStruct;
        }

        /// <summary>
        /// int to byte
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static byte[] intToByte(int i)
        {
            return BitConverter.GetBytes(i);
        }

        /// <summary>
        /// byte to int
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int byteToInt(byte[] b)
        {
            // Reads the first four bytes in machine byte order, so it round-trips with intToByte
            // on the same machine.
            return BitConverter.ToInt32(b, 0);
        }

        public static byte[] ConnectBytes(byte[] dataA, byte[] dataB)
        {
            byte[] data = null;

            // With a null dataB the result is a copy of dataA, so a new array is returned in both
            // cases.
            if (dataB == null)
            {
                data = new byte[dataA.Length];
                dataA.CopyTo(data, 0);
            }
            else
            {
                data = new byte[dataA.Length + dataB.Length];
                dataA.CopyTo(data, 0);
                dataB.CopyTo(data, dataA.Length);
            }

            return data;
        }

        // 内存拷贝
        public static void MemCpy(byte[] des, byte[] sou, int start, int length)
        {
            // Copies sou[0..length) into des from index start, and only the runtime checks bounds.
            for (int i = 0; i < length; i++)
            {
                des[start + i] = sou[i];
            }
        }

        // 内存拷贝
        public static void MemCpy(byte[] des, byte[] sou, int start1, int start2, int length)
        {
            // Does nothing when either range would run past its array, leaving des unchanged
            // instead of throwing.
            if (des.Length - start1 < length || sou.Length - start2 < length)
            {
                return;
            }

            for (int i = 0; i < length; i++)
            {
                des[start1 + i] = sou[start2 + i];
            }
        }
    }
}
