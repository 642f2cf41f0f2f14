/*
 * Registers the gameConfig and andriodPlugin wraps into the given Lua state.
 */
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        gameConfigWrap.Register(L);
        andriodPluginWrap.Register(L);
    }
}
