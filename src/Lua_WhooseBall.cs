/*
 * Registers WhooseBall for Lua with no members of its own, under parent GameBall.
 */
using System;

public class Lua_WhooseBall : SLua.LuaObject {
	public Lua_WhooseBall() {
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"WhooseBall");
		createTypeMetatable(l,null, typeof(WhooseBall),typeof(IxsaNex.GameBall));
	}
}
