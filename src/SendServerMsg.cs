/*
 * Static helpers that send packets through GameSocket's static socket. A packet can carry no body,
 * a JSON object with one or more string fields built in a shared LitJson object, or a ready-made
 * JSON string, and ComClass converts the text to bytes. SendLocalMsg raises an EventMgr event
 * instead and never touches the network.
 */
using UnityEngine;
using LitJson;

//发送消息给服务端 模板
public class SendServerMsg
{
    /// <summary>
    /// Shared across calls and cleared at the start of each keyed send, so keys from the previous
    /// message don't carry over.
    /// </summary>
    private static LitJson.JsonData data = new LitJson.JsonData();
    public static void SendJsonMsg(int msgID)
    {
        GameSocket.socketClass.SendOneceMsg(msgID);
    }


    public static void SendJsonMsg(int msgID, string msgKey, string msgValue)
    {
        data.Clear();
        data[msgKey] = msgValue;

        GameSocket.socketClass.SendOneceMsg(msgID, ComClass.StringToByte(data.ToJson()));
    }

    public static void SendJsonMsg(int msgID, string[] msgKeyArray, string[] msgKeyValueArray)       
    {
        data.Clear();

        // Keys and values are paired by index, so the value array needs at least as many entries
        // as the key array.
        for (int i = 0; i < msgKeyArray.Length; i++)
        {
            data[msgKeyArray[i]] = msgKeyValueArray[i];
        }

        GameSocket.socketClass.SendOneceMsg(msgID, ComClass.StringToByte(data.ToJson()));
    }

    public static void SendJsonMsg(int msgID, string jsonMsg)
    {
        GameSocket.socketClass.SendOneceMsg(msgID, ComClass.StringToByte(jsonMsg));
    }


    /// <summary>
    /// 本地数据通知一下（内部通知）
    /// </summary>
    /// <param name="msgID"></param>
    /// <param name="data"></param>
    public static void SendLocalMsg(string msgID, string data)
    {
        Singleton<EventMgr>.Instance.SendEvent(msgID, data);
    }

}
