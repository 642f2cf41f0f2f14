// Stand-in for ToLua (LuaInterface), the native Lua binding that cannot be had outside Unity, on the
// managed MoonSharp VM. A registered C# function gets, for each call, an IntPtr handle that stands for
// the Lua stack of that call: the arguments at 1..n, the pushes collect the results. An error that a
// function records (luaL_throw, toluaL_exception) is raised as a Lua error once it returns. An object goes
// to Lua as a userdata whose members are those its class, or a registered base class, registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    /// <summary>
    /// Here the type argument is ignored and the attribute does nothing; in Unity's AOT builds it
    /// marks a static method as callable from native code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class LuaState : IUserDataDescriptor
    {
        class LuaClass
        {
            public string name;
            public readonly Dictionary<string, LuaCSFunction> functions = new Dictionary<string, LuaCSFunction>();
            public readonly Dictionary<string, LuaCSFunction> getters = new Dictionary<string, LuaCSFunction>();
            public readonly Dictionary<string, LuaCSFunction> setters = new Dictionary<string, LuaCSFunction>();
        }

        readonly Script script;
        readonly Dictionary<Type, LuaClass> classes = new Dictionary<Type, LuaClass>();
        LuaClass current;

        static LuaState()
        {
            // MoonSharp takes the UnityEngine stand-in for Unity and reports that it finds no Unity
            // assets to load scripts from; Lua files are read here, so that report is left unprinted.
            var output = Console.Out;
            Console.SetOut(TextWriter.Null);
            RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
            Console.SetOut(output);
        }

        public LuaState()
        {
            script = new Script();
            // as in ToLua, Lua's print goes to Unity's log
            script.Options.DebugPrint = UnityEngine.Debug.Log;
        }

        /// <summary>
        /// baseType is ignored here. Inheritance comes from Member walking the object's own C# base
        /// types, whereas ToLua links the base class's metatable at this point.
        /// </summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            current = new LuaClass { name = name ?? t.Name };
            classes[t] = current;
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            current.functions[name] = func;
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            current.getters[name] = get;
            current.setters[name] = set;
        }

        // The class's functions go to a global table of its name (andriodPlugin.New).
        public void EndClass()
        {
            var table = new Table(script);
            foreach (var function in current.functions)
            {
                table[function.Key] = Callback(function.Value);
            }
            script.Globals[current.name] = table;
            current = null;
        }

        /// <summary>Sets a global, as the host hands an object to the game's Lua.</summary>
        public object this[string name]
        {
            // Only a setter is given; ToLua's indexer can also read a global.
            set { script.Globals[name] = ToLuaValue(value); }
        }

        public void DoFile(string path)
        {
            // The path is read exactly as given, with the file name as the chunk name; ToLua's
            // DoFile instead looks the name up through its Lua search paths.
            script.DoString(File.ReadAllText(path), null, Path.GetFileName(path));
        }

        public object[] DoString(string chunk)
        {
            return ToObjects(script.DoString(chunk));
        }

        /// <summary>The function at a dotted name such as "Game.OnInitOK", or null.</summary>
        public LuaFunction GetFunction(string name)
        {
            DynValue value = DynValue.NewTable(script.Globals);
            foreach (var part in name.Split('.'))
            {
                value = value.Type == DataType.Table ? value.Table.Get(part) : DynValue.Nil;
            }
            return value.Type == DataType.Function ? new LuaFunction(this, value) : null;
        }

        internal object[] Call(DynValue function, object[] args)
        {
            var values = new DynValue[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = ToLuaValue(args[i]);
            }
            return ToObjects(script.Call(function, values));
        }

        internal DynValue ToLuaValue(object o)
        {
            if (o == null)
            {
                return DynValue.Nil;
            }
            if (o is string || o is bool || o.GetType().IsPrimitive)
            {
                return DynValue.FromObject(script, o);
            }
            return UserData.Create(o, this);
        }

        static object[] ToObjects(DynValue result)
        {
            var values = result.Type == DataType.Tuple ? result.Tuple : new[] { result };
            var objects = new List<object>();
            foreach (var value in values)
            {
                if (value.Type != DataType.Void)
                {
                    objects.Add(value.ToObject());
                }
            }
            return objects.ToArray();
        }

        DynValue Callback(LuaCSFunction function)
        {
            return DynValue.NewCallback((context, args) => Invoke(function, args.GetArray()));
        }

        DynValue Invoke(LuaCSFunction function, DynValue[] args)
        {
            var stack = new LuaStack { state = this, args = args };
            var handle = GCHandle.Alloc(stack);
            try
            {
                // The returned count is ignored. Every value pushed during the call becomes a
                // result, whereas real Lua returns only that many values from the top of the
                // stack.
                function(GCHandle.ToIntPtr(handle));
            }
            finally
            {
                handle.Free();
            }
            if (stack.error != null)
            {
                throw new ScriptRuntimeException(stack.error);
            }
            return DynValue.NewTuple(stack.results.ToArray());
        }

        // The registered members of an object: its class's, then those of each registered base class.
        LuaCSFunction Member(object obj, string name, Func<LuaClass, Dictionary<string, LuaCSFunction>> kind)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                LuaClass luaClass;
                LuaCSFunction function;
                if (classes.TryGetValue(t, out luaClass) && kind(luaClass).TryGetValue(name, out function))
                {
                    return function;
                }
            }
            return null;
        }

        string IUserDataDescriptor.Name { get { return "object"; } }

        Type IUserDataDescriptor.Type { get { return typeof(object); } }

        DynValue IUserDataDescriptor.Index(Script s, object obj, DynValue index, bool isDirectIndexing)
        {
            var function = Member(obj, index.String, c => c.functions);
            if (function != null)
            {
                return Callback(function);
            }
            var getter = Member(obj, index.String, c => c.getters);
            return getter == null ? null : Invoke(getter, new[] { UserData.Create(obj, this) });
        }

        bool IUserDataDescriptor.SetIndex(Script s, object obj, DynValue index, DynValue value, bool isDirectIndexing)
        {
            var setter = Member(obj, index.String, c => c.setters);
            if (setter != null)
            {
                Invoke(setter, new[] { UserData.Create(obj, this), value });
            }
            return setter != null;
        }

        string IUserDataDescriptor.AsString(object obj)
        {
            return obj.ToString();
        }

        DynValue IUserDataDescriptor.MetaIndex(Script s, object obj, string metaname)
        {
            var function = Member(obj, metaname, c => c.functions);
            return function == null ? null : Callback(function);
        }

        bool IUserDataDescriptor.IsTypeCompatible(Type type, object obj)
        {
            return type.IsInstanceOfType(obj);
        }
    }

    class LuaStack
    {
        public LuaState state;
        public DynValue[] args;
        public readonly List<DynValue> results = new List<DynValue>();
        public string error;

        public static LuaStack Of(IntPtr L)
        {
            return (LuaStack)GCHandle.FromIntPtr(L).Target;
        }

        public DynValue Arg(int n)
        {
            return n <= args.Length ? args[n - 1] : DynValue.Nil;
        }

        public void Push(object o)
        {
            results.Add(state.ToLuaValue(o));
        }

        public Exception ArgError(int n, string expected)
        {
            return new ArgumentException(string.Format("bad argument #{0} ({1} expected, got {2})",
                n, expected, Arg(n).Type.ToString().ToLowerInvariant()));
        }
    }

    public class LuaFunction
    {
        readonly LuaState state;
        readonly DynValue function;

        public LuaFunction(LuaState state, DynValue function)
        {
            this.state = state;
            this.function = function;
        }

        public object[] Call(params object[] args)
        {
            return state.Call(function, args);
        }
    }

    public static class ToLua
    {
        public static void Push(IntPtr L, object obj)
        {
            LuaStack.Of(L).Push(obj);
        }

        public static void PushObject(IntPtr L, object obj)
        {
            LuaStack.Of(L).Push(obj);
        }

        public static object ToObject(IntPtr L, int stackPos)
        {
            return LuaStack.Of(L).Arg(stackPos).ToObject();
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int given = LuaStack.Of(L).args.Length;
            if (given != count)
            {
                throw new ArgumentException(string.Format("wrong number of arguments: {0} given, {1} expected", given, count));
            }
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            return CheckObject(L, stackPos, typeof(T));
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            var obj = ToObject(L, stackPos);
            if (obj != null && !type.IsInstanceOfType(obj))
            {
                throw LuaStack.Of(L).ArgError(stackPos, type.Name);
            }
            return obj;
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            var value = LuaStack.Of(L).Arg(stackPos);
            if (value.IsNil())
            {
                return null;
            }
            var str = value.CastToString();
            if (str == null)
            {
                throw LuaStack.Of(L).ArgError(stackPos, "string");
            }
            return str;
        }

        public static string[] CheckStringArray(IntPtr L, int stackPos)
        {
            var value = LuaStack.Of(L).Arg(stackPos);
            if (value.Type != DataType.Table)
            {
                throw LuaStack.Of(L).ArgError(stackPos, "string[]");
            }
            var array = new string[value.Table.Length];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value.Table.Get(i + 1).CastToString();
            }
            return array;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            var obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj == null ? "nil" : obj.ToString());
            return 1;
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaStack.Of(L).args.Length;
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            LuaStack.Of(L).Push(str);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            LuaStack.Of(L).Push(value);
        }

        public static void lua_pushinteger(IntPtr L, long n)
        {
            LuaStack.Of(L).Push(n);
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            var value = LuaStack.Of(L).Arg(stackPos);
            if (value.Type != DataType.Boolean)
            {
                throw LuaStack.Of(L).ArgError(stackPos, "boolean");
            }
            return value.Boolean;
        }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            var number = LuaStack.Of(L).Arg(stackPos).CastToNumber();
            if (number == null)
            {
                throw LuaStack.Of(L).ArgError(stackPos, "number");
            }
            return number.Value;
        }

        public static ulong tolua_checkuint64(IntPtr L, int stackPos)
        {
            return (ulong)luaL_checknumber(L, stackPos);
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            // Unlike ToLua's luaL_throw, which raises the error at once and never returns, this
            // one returns 0. Code after the call therefore still runs before the error is raised.
            LuaStack.Of(L).error = message;
            return 0;
        }

        /// <summary>Records the exception as the call's Lua error; msg stands for it when the receiver o is null.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            return luaL_throw(L, o == null && msg != null ? msg : e.Message);
        }
    }
}
