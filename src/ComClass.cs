/// <summary>
/// 公共方法 SocketCalculate 的别名
/// </summary>
public class ComClass : SocketConnection.SocketCalculate
{
    /// <summary>
    /// Forwards to the String2Byte inherited from SocketCalculate.
    /// </summary>
    public static byte[] StringToByte(string str)
    {
        return String2Byte(str);
    }

    public static string ByteToString(byte[] b)
    {
        return Byte2String(b);
    }

    // 内存拷贝
    public static void MemCpy(byte[] des, byte[] sou, int start, int length, string mode)
    {
        // Resolves to the inherited four-argument MemCpy, not to this five-argument overload.
        MemCpy(des, sou, start, length);
    }
}
