// Stand-in for SLua's LuaInterface layer (the native Lua API by its C names), over KeraLua.
using System;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = (int)LuaRegistry.Index;
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr l) { return Lua.FromIntPtr(l).GetTop(); }
        public static void lua_pushstring(IntPtr l, string s) { Lua.FromIntPtr(l).PushString(s); }
        public static void lua_getfield(IntPtr l, int index, string key) { Lua.FromIntPtr(l).GetField(index, key); }
        /// <summary>
        /// Unlike SLua, which leaves keeping the delegate alive to its caller, this stub holds
        /// every pushed delegate for good.
        /// </summary>
        public static void lua_pushcfunction(IntPtr l, LuaCSFunction f) { Lua.FromIntPtr(l).PushCFunction(SLua.LuaObject.native(f)); }
        public static void lua_settable(IntPtr l, int index) { Lua.FromIntPtr(l).SetTable(index); }
        public static void lua_pop(IntPtr l, int n) { Lua.FromIntPtr(l).Pop(n); }
    }
}
