// Stand-in for LuaFramework, the Unity framework that starts the game's Lua (not to be had outside Unity):
// one Lua state; StartUp binds the wraps into it, runs Game.lua from the Lua folder beside the program and
// calls Game.OnInitOK; Util.CallMethod calls a function of a Lua module in that state.
using System;
using System.IO;
using LuaInterface;

namespace LuaFramework
{
    public class AppFacade
    {
        static AppFacade instance;

        public static AppFacade Instance
        {
            get { return instance ?? (instance = new AppFacade()); }
        }

        public readonly LuaState Lua = new LuaState();

        public void StartUp()
        {
            LuaBinder.Bind(Lua);
            Lua.DoFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lua", "Game.lua"));
            Util.CallMethod("Game", "OnInitOK");
        }
    }

    public static class Util
    {
        /// <summary>Calls module.func(args...) and gives its results; null, doing nothing, when there is no such function.</summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            var function = AppFacade.Instance.Lua.GetFunction(module + "." + func);
            return function == null ? null : function.Call(args);
        }
    }
}
