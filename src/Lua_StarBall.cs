/*
 * Registers StarBall for Lua with no members of its own, under parent GameBall.
 */
using System;

public class Lua_StarBall : SLua.LuaObject {
	public Lua_StarBall() {
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"StarBall");
		createTypeMetatable(l,null, typeof(StarBall),typeof(IxsaNex.GameBall));
	}
}
