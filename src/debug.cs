/// <summary>
/// 日志
/// </summary>
public class debug
{
    /// <summary>
    /// Passes the message unchanged to UnityEngine.Debug; LogError does the same for errors.
    /// </summary>
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
