/*
    描述：数据模块

    MVC逻辑:
    View 发送消息给 Controller ,让Model改变数据,准备数据回调消息给View 让他又从Model层拿数据展示

 */

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for data models. The constructor calls the abstract RegisterListener, which therefore
/// runs before the subclass constructor body and can't rely on state that body sets. SaveData and
/// GetData keep one array of records per record type.
/// </summary>
public abstract class Model_DataBase : IEventListener
{
    public class DataBase
    {
        public DataBase() { }

        // 按字段名赋值
        public void AssignObject(string key, object value)
        {
            // key must name a public field of the concrete type, or GetField returns null and
            // SetValue throws. The value must be assignable to that field.
            GetType().GetField(key).SetValue(this, value);
        }
    }

    /// <summary>
    /// Keyed by typeof(T).Name, the short type name without namespace.
    /// </summary>
    private Dictionary<string, DataBase[]> DataBuffer = new Dictionary<string, DataBase[]>();

    public Model_DataBase()
    {
        RegisterListener();
    }

    public abstract void RegisterListener();

    public abstract void RemoveListener();

    public virtual bool HandleEvent(string eventName, object eventData1 = null, object eventData2 = null, object eventData3 = null)
    {
        return true;
    }

    #region   Public Methods

    public void Destroy()
    {
        // The buffer is null after this, so any later SaveData or GetData call throws.
        RemoveListener();
        DataBuffer.Clear();
        DataBuffer = null;
    }

    #endregion

    #region   Protected Method
    /// <summary>
    /// 保存数据
    /// </summary>
    protected void SaveData<T>(object[] args) where T : DataBase
    {
        // Each save replaces the whole array for T; nothing from an earlier save is merged.
        if (DataBuffer.ContainsKey(typeof(T).Name))
        {
            DataBuffer.Remove(typeof(T).Name);
        }

        // A T[] is stored through the DataBase[] reference, and that is what lets GetData cast it
        // back to T[].
        DataBase[] dataArray = new T[args.Length];

        for (int i = 0; i < args.Length; i++)
        {
            dataArray[i] = Activator.CreateInstance(typeof(T)) as T;

            // Each element of args must be a Hashtable keyed by field name. For example, an entry
            // RoomCode → "A1" sets RoomCode on that record.
            Hashtable dataSource = (Hashtable)args[i];

            foreach (DictionaryEntry data in dataSource)
            {
                dataArray[i].AssignObject((string)data.Key, data.Value);
            }
        }
        DataBuffer.Add(typeof(T).Name, dataArray);
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public virtual T[] GetData<T>() where T : DataBase
    {
        if (DataBuffer.ContainsKey(typeof(T).Name))
        {
            // Returns null when nothing has been saved for T.
            return (T[])DataBuffer[typeof(T).Name];
        }

        return null;
    }
    #endregion

}
