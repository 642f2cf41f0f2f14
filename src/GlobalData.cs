/// <summary>
/// 全局设置
/// </summary>
public class GlobalData
{
    public class GameConfig
    {
        // 包校验值 服务端与客户端一致
        public static int packCheck = 20170801;
        // 版本号 a.b.c
        public static string version = "1.0.0";
    }

    public class MsgID
    {
        // 心跳
        public static int msg_1 = 1;
    }

    // 是否加密消息体
    public static bool bEncryptData = false;
    // AES 密钥 16字节
    public static string ServerAESPassWord = "DHCGameAESKey016";
    // 心跳间隔 秒
    public static int HeartFrequency = 5;
}
