/*
 * Forwards native calls to the Android activity, which is fetched from UnityPlayer when each
 * instance is built. Each method calls the Java method of the same name.
 */
using UnityEngine;

/// <summary>
/// 原生插件 调用转给安卓端的 Activity
/// </summary>
public class plugins
{
    protected AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
}

public class andriodPlugin : plugins
{
    public void callCustomerService(string[] args)
    {
        // The string array is wrapped in an object array so it goes as one argument; passed bare,
        // it would itself become the params array.
        activity.Call("callCustomerService", new object[] { args });
    }

    public void installUpdate(string url)
    {
        activity.Call("installUpdate", url);
    }

    public string getConfig()
    {
        return activity.Call<string>("getConfig");
    }

    public void callNativePay(string type, string data)
    {
        activity.Call("callNativePay", type, data);
    }

    public void callNaviteFunction(string name, string data)
    {
        activity.Call("callNaviteFunction", name, data);
    }

    public void share(string text)
    {
        activity.Call("share", text);
    }

    public void clipboard(string text)
    {
        activity.Call("clipboard", text);
    }
}
