/*
 * A data model that listens for the create-room and join-room events through EventMgr. The base
 * constructor calls RegisterListener, so constructing an instance subscribes it, and
 * RemoveListener undoes both subscriptions. HandleEvent only logs on a create-room event and
 * returns false for every event.
 */
using UnityEngine;
using System.Collections.Generic;

class Model_DHCGame : Model_DataBase
{
    public class MesgID
    {
        /// <summary>
        /// The event names are these constant strings themselves, so senders must raise exactly
        /// these values.
        /// </summary>
        public const string CreateRoomMesgID = "CreateRoomMesgID";
        public const string JoinRoomMesgID = "JoinRoomMesgID";
    }

    static Dictionary<string, int> hw;
    public Model_DHCGame()
        : base()
    { }

    public override void RegisterListener()
    {
        Singleton<EventMgr>.Instance.AddListener(this, MesgID.CreateRoomMesgID);
        Singleton<EventMgr>.Instance.AddListener(this, MesgID.JoinRoomMesgID);
    }

    public override void RemoveListener()
    {
        Singleton<EventMgr>.Instance.RemoveListener(this, MesgID.CreateRoomMesgID);
        Singleton<EventMgr>.Instance.RemoveListener(this, MesgID.JoinRoomMesgID);
    }

    public override bool HandleEvent(string eventName, object eventData1 = null, object eventData2 = null, object eventData3 = null)
    {
        switch (eventName)
        {
            case MesgID.CreateRoomMesgID:
                Debug.Log("+++++++++++++++++++++++++++++++++++++++++: " + this.GetType().Name + MesgID.CreateRoomMesgID);
                break;
            case MesgID.JoinRoomMesgID:
                break;
        }
        return false;
    }

    void JoinRoomMesgHandler(bool enabled)
    {
        if (enabled)
        {
           
        }
        else
        {
            Debug.Log("无法加入房间，请检查房间密码是否正确！");
        }
    }
}
