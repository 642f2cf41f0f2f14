/*
 * Makes the gameConfig MonoBehaviour visible to Lua. Register binds two methods, an equality
 * operator, a string conversion and fifteen read/write properties, routing each get_ and set_ pair
 * through RegVar. Method callbacks check the exact argument count and the receiver's type.
 * Property callbacks instead take the receiver from slot 1 with ToObject and a cast, so a nil or
 * wrong receiver surfaces as an exception. Getters push one value and return 1, setters read slot
 * 2, assign it and return 0, and every failure reaches Lua as an error through toluaL_exception.
 */
using System;
using LuaInterface;

public class gameConfigWrap
{
	public gameConfigWrap()
	{
	}
	/// <summary>
	/// No New function is registered, so Lua scripts cannot construct a gameConfig through this
	/// binding and only work on instances passed to them from C#.
	/// </summary>
	public static void Register(LuaState L)
	{
		// MonoBehaviour is the declared base, so members bound for it are reachable from
		// gameConfig objects in Lua.
		L.BeginClass(typeof(gameConfig), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("updateGame", new LuaCSFunction(updateGame));
		L.RegFunction("showTips", new LuaCSFunction(showTips));
		// Binding __eq makes Lua's == between two gameConfig values run op_Equality instead of
		// only comparing userdata identity.
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// RegVar pairs a getter and a setter under one name: reading cfg.serverAddress calls
		// get_serverAddress, and assigning to it calls set_serverAddress.
		L.RegVar("serverAddress", new LuaCSFunction(get_serverAddress), new LuaCSFunction(set_serverAddress));
		L.RegVar("debugMode", new LuaCSFunction(get_debugMode), new LuaCSFunction(set_debugMode));
		L.RegVar("address", new LuaCSFunction(get_address), new LuaCSFunction(set_address));
		L.RegVar("version", new LuaCSFunction(get_version), new LuaCSFunction(set_version));
		L.RegVar("channelPublish", new LuaCSFunction(get_channelPublish), new LuaCSFunction(set_channelPublish));
		L.RegVar("language", new LuaCSFunction(get_language), new LuaCSFunction(set_language));
		// AES_KEY and SIGN_KEY are bound like every other string property, so Lua code can both
		// read and replace them.
		L.RegVar("AES_KEY", new LuaCSFunction(get_AES_KEY), new LuaCSFunction(set_AES_KEY));
		L.RegVar("SIGN_KEY", new LuaCSFunction(get_SIGN_KEY), new LuaCSFunction(set_SIGN_KEY));
		L.RegVar("addressList", new LuaCSFunction(get_addressList), new LuaCSFunction(set_addressList));
		L.RegVar("remoteConfig", new LuaCSFunction(get_remoteConfig), new LuaCSFunction(set_remoteConfig));
		L.RegVar("update_type", new LuaCSFunction(get_update_type), new LuaCSFunction(set_update_type));
		L.RegVar("update_way", new LuaCSFunction(get_update_way), new LuaCSFunction(set_update_way));
		L.RegVar("update_url", new LuaCSFunction(get_update_url), new LuaCSFunction(set_update_url));
		L.RegVar("update_detail", new LuaCSFunction(get_update_detail), new LuaCSFunction(set_update_detail));
		L.RegVar("chcose", new LuaCSFunction(get_chcose), new LuaCSFunction(set_chcose));
		L.EndClass();
	}
	/// <summary>
	/// Called from Lua as cfg:updateGame(flag). The flag must be a Lua boolean, checked by
	/// luaL_checkboolean, and nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int updateGame(IntPtr L)
	{
		try
		{
			// Exactly two slots are required, the receiver and the flag. An extra or missing
			// argument raises an error before updateGame runs.
			ToLua.CheckArgsCount(L, 2);
            gameConfig obj = (gameConfig)ToLua.CheckObject<gameConfig>(L, 1);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.updateGame(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int showTips(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			gameConfig obj = (gameConfig)ToLua.CheckObject<gameConfig>(L, 1);
			// Slot 2 goes through tolua_checkuint64, so the argument is taken as an unsigned
			// 64-bit integer rather than the double that luaL_checknumber returns.
			ulong arg0 = LuaDLL.tolua_checkuint64(L, 2);
			obj.showTips(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	/// <summary>
	/// Backs the __eq metamethod bound in Register.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Neither operand is type-checked. ToObject returns whatever managed object is at the
			// slot, and a value that is not a UnityEngine.Object makes the cast throw, which
			// becomes a Lua error.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// UnityEngine.Object's overloaded == is used, so an instance whose native object has
			// been destroyed compares equal to null, and two distinct live objects compare
			// unequal.
			bool o = obj == arg0;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	/// <summary>
	/// Getter pattern shared by every get_ callback below: slot 1 is the receiver, the field value
	/// is pushed, and 1 is returned as the result count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_serverAddress(IntPtr L)
	{
		// Declared outside try so the catch still sees the receiver. It stays null when slot 1
		// held nil or the conversion never completed.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A nil receiver leaves obj null and the field access throws, while a receiver of
			// another type makes this cast throw. Both cases land in the catch.
			gameConfig obj = (gameConfig)o;
			serverAddress ret = obj.serverAddress;
			// serverAddress is an object type, so it goes through ToLua.Push rather than one of
			// the primitive push calls used by the other getters.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			// The receiver and a message naming the property are passed along, so the error raised
			// in Lua can point at the read of serverAddress.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index serverAddress on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_debugMode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			bool ret = obj.debugMode;
			// Pushed as a Lua boolean, the same type that set_debugMode insists on.
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index debugMode on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_address(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.address;
			// Strings cross as Lua strings, so a script holds a value rather than a reference back
			// to the field. Assigning to the property is the only way to change the field from
			// Lua.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index address on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_version(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.version;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index version on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_channelPublish(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.channelPublish;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index channelPublish on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_language(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.language;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index language on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AES_KEY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.AES_KEY;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index AES_KEY on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SIGN_KEY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.SIGN_KEY;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index SIGN_KEY on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_addressList(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.addressList;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index addressList on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_remoteConfig(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.remoteConfig;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index remoteConfig on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_update_type(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			int ret = obj.update_type;
			// Integer properties are pushed with lua_pushinteger and come back through
			// luaL_checknumber in the matching setter.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_type on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_update_way(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			int ret = obj.update_way;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_way on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_update_url(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.update_url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_url on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_update_detail(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string ret = obj.update_detail;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_detail on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_chcose(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			int ret = obj.chcose;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index chcose on a nil value");
		}
	}
	/// <summary>
	/// Setter pattern shared by every set_ callback below: slot 1 is the receiver and slot 2 the
	/// new value, which is type-checked before assignment, and 0 results are returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_serverAddress(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// Slot 2 must hold an object of type serverAddress. Anything else raises an error
			// before the field is touched.
			serverAddress arg0 = (serverAddress)ToLua.CheckObject(L, 2, typeof(serverAddress));
			obj.serverAddress = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index serverAddress on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_debugMode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// Only a Lua boolean is accepted, so nil or a number such as 0 is rejected rather than
			// coerced.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.debugMode = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index debugMode on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_address(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// The string in slot 2 is read through CheckString before the field is replaced, so a
			// value of the wrong type leaves the old address in place.
			string arg0 = ToLua.CheckString(L, 2);
			obj.address = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index address on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_version(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.version = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index version on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_channelPublish(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.channelPublish = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index channelPublish on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_language(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.language = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index language on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_AES_KEY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// Replaces the stored key for any code that reads AES_KEY afterwards.
			string arg0 = ToLua.CheckString(L, 2);
			obj.AES_KEY = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index AES_KEY on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_SIGN_KEY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.SIGN_KEY = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index SIGN_KEY on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_addressList(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.addressList = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index addressList on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_remoteConfig(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.remoteConfig = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index remoteConfig on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_update_type(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// The int cast truncates toward zero, so 2.7 stores 2 and -2.7 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.update_type = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_type on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_update_way(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// Same truncation as update_type, so a fractional value from Lua such as 1.5 is stored
			// as 1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.update_way = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_way on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_update_url(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// As with the other string setters, the previous update_url is simply overwritten, and
			// no format check is made on the text.
			string arg0 = ToLua.CheckString(L, 2);
			obj.update_url = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_url on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_update_detail(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.update_detail = arg0;
			return 0;
		}
		catch(Exception e)
		{
			// The message names update_detail, so a failed assignment in Lua can be traced to this
			// property.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index update_detail on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_chcose(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			gameConfig obj = (gameConfig)o;
			// chcose uses the same int conversion as update_type and update_way.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.chcose = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index chcose on a nil value");
		}
	}
}
