/*
 * Dispatches local events by name. AddListener files a listener under an event name,
 * RemoveListener takes it out again, and SendEvent calls HandleEvent on each listener of that name
 * in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IEventListener
{
    bool HandleEvent(string eventName, object eventData1 = null, object eventData2 = null, object eventData3 = null);
}

/// <summary>
/// 本地事件 按事件名分发给监听者
/// </summary>
public class EventMgr : MonoBehaviour
{
    private Dictionary<string, List<IEventListener>> listeners = new Dictionary<string, List<IEventListener>>();

    public void AddListener(IEventListener listener, string eventName)
    {
        if (!listeners.ContainsKey(eventName))
        {
            listeners.Add(eventName, new List<IEventListener>());
        }
        // Duplicates are kept, so a listener added twice under one name gets each event twice
        // until it is removed twice.
        listeners[eventName].Add(listener);
    }

    public void RemoveListener(IEventListener listener, string eventName)
    {
        if (listeners.ContainsKey(eventName))
        {
            listeners[eventName].Remove(listener);
        }
    }

    public void SendEvent(string eventName, object eventData)
    {
        if (listeners.ContainsKey(eventName))
        {
            // Iterating a copy lets a listener add or remove listeners during dispatch without
            // breaking the loop.
            foreach (var listener in listeners[eventName].ToArray())
            {
                listener.HandleEvent(eventName, eventData);
            }
        }
    }
}
