// Stand-in for the Unity engine (UnityEngine), which cannot be had outside Unity: the base classes,
// components on GameObjects, a frame loop that the host runs with MonoBehaviour.RunFrame(), coroutines,
// Debug's log to the console, WWW over real HTTP, the active scene, and the Android side as a plain
// device stand-in that logs each call. Only the members that the project's code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
    }

    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        bool started;

        internal void Added()
        {
            live.Add(this);
            Invoke("Awake");
        }

        public void StartCoroutine(IEnumerator routine)
        {
            coroutines.Add(routine);
        }

        /// <summary>The host's part of one frame: each live component's Start once, then Update, then each coroutine one step.</summary>
        public static void RunFrame()
        {
            foreach (var component in live.ToArray())
            {
                if (!component.started)
                {
                    component.started = true;
                    component.Invoke("Start");
                }
            }
            foreach (var component in live.ToArray())
            {
                component.Invoke("Update");
            }
            foreach (var routine in coroutines.ToArray())
            {
                var www = routine.Current as WWW;
                if (www != null && !www.isDone)
                {
                    continue;
                }
                bool more = false;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                if (!more)
                {
                    coroutines.Remove(routine);
                }
            }
        }

        // As in Unity, an exception in a message is logged and the frame goes on.
        void Invoke(string message)
        {
            var method = GetType().GetMethod(message, Any, null, Type.EmptyTypes, null);
            try
            {
                if (method != null)
                {
                    method.Invoke(this, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class GameObject : Object
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.Added();
            }
            return component;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    /// <summary>A web request: a GET for a URL alone, a POST with a body (and headers); done on a worker thread.</summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url, byte[] postData = null, Dictionary<string, string> headers = null)
        {
            ThreadPool.QueueUserWorkItem(_ => Fetch(url, postData, headers));
        }

        void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (var client = new WebClient())
                {
                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            client.Headers[header.Key] = header.Value;
                        }
                    }
                    var body = postData == null ? client.DownloadData(url) : client.UploadData(url, postData);
                    text = System.Text.Encoding.UTF8.GetString(body);
                }
            }
            catch (WebException e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }

    /// <summary>The Android side: each call is logged with its method and arguments; nothing runs behind it.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log(string.Format("Android {0}.{1}({2})", className, methodName, Join(args)));
            return default(T);
        }

        // A static field that holds a Java object answers with that object.
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        static string Join(object[] args)
        {
            var parts = new List<string>();
            foreach (var arg in args)
            {
                parts.Add(arg is string[] ? "[" + string.Join(", ", (string[])arg) + "]" : Convert.ToString(arg));
            }
            return string.Join(", ", parts.ToArray());
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name;

            public override string ToString()
            {
                return name;
            }
        }

        public static class SceneManager
        {
            public static Scene GetActiveScene()
            {
                return new Scene { name = "Main" };
            }
        }
    }
}
