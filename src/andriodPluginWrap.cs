/*
 * Exposes the andriodPlugin class to Lua scripts through the ToLua binding layer. Register
 * declares the class with plugins as its base type and binds each Lua-visible name to a static
 * callback. Each callback reads its receiver from stack slot 1 and its arguments from the
 * following slots, forwards the call to the C# instance, and returns how many values it left on
 * the Lua stack. Register has to run against a LuaState before any script uses these names, and
 * any C# exception is turned into a Lua error.
 */
using System;
using LuaInterface;

public class andriodPluginWrap
{
	public andriodPluginWrap()
	{
	}
	/// <summary>
	/// All bindings must be made between BeginClass and EndClass. Passing plugins as the base type
	/// makes members registered for that base reachable from andriodPlugin objects as well.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(andriodPlugin), typeof(plugins), null);
		L.RegFunction("callCustomerService", new LuaCSFunction(callCustomerService));
		L.RegFunction("installUpdate", new LuaCSFunction(installUpdate));
		L.RegFunction("getConfig", new LuaCSFunction(getConfig));
		L.RegFunction("callNativePay", new LuaCSFunction(callNativePay));
		L.RegFunction("callNaviteFunction", new LuaCSFunction(callNaviteFunction));
		L.RegFunction("share", new LuaCSFunction(share));
		L.RegFunction("clipboard", new LuaCSFunction(clipboard));
		L.RegFunction("New", new LuaCSFunction(_CreateandriodPlugin));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}
	/// <summary>
	/// Backs andriodPlugin.New from Lua. The attribute lets this static method be handed to native
	/// Lua code as a callback on ahead-of-time compiled platforms.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateandriodPlugin(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Only the zero-argument form is accepted: New() pushes one fresh instance and reports
			// 1 result, while New(x) raises a Lua error naming this constructor.
			if (count == 0)
			{
				andriodPlugin obj = new andriodPlugin();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: andriodPlugin.New");
			}
		}
		catch(Exception e)
		{
			// Converts the managed exception into a Lua error so it is not thrown across the
			// native call boundary.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int callCustomerService(IntPtr L)
	{
		try
		{
			// Slot 1 must be an andriodPlugin and slot 2 a Lua array of strings. Any other
			// argument count, such as obj:callCustomerService() with only the receiver, fails
			// before the plugin is touched.
			ToLua.CheckArgsCount(L, 2);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string[] arg0 = ToLua.CheckStringArray(L, 2);
			obj.callCustomerService(arg0);
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int installUpdate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.installUpdate(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}       
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getConfig(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			// getConfig is the only binding here that returns data. The string result is pushed,
			// and the count 1 tells Lua to take it as the call's value.
			string o = obj.getConfig();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}        
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int callNativePay(IntPtr L)
	{
		try
		{
			// Three slots are required, the receiver plus two strings, so from Lua this is called
			// as obj:callNativePay(a, b).
			ToLua.CheckArgsCount(L, 3);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.callNativePay(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int callNaviteFunction(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.callNaviteFunction(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int share(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.share(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int clipboard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
            andriodPlugin obj = (andriodPlugin)ToLua.CheckObject<andriodPlugin>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.clipboard(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
