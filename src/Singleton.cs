/*
 * Instance creates the T component on a new GameObject named after T on first read, then returns
 * that same one.
 */
using UnityEngine;

/// <summary>
/// 单例组件 首次使用时挂在自己的 GameObject 上
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
