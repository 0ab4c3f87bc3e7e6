/*
 * Registers PlayerBall for Lua with no members of its own, under parent GameBall.
 */
using System;

public class Lua_PlayerBall : SLua.LuaObject {
	public Lua_PlayerBall() {
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"PlayerBall");
		createTypeMetatable(l,null, typeof(PlayerBall),typeof(IxsaNex.GameBall));
	}
}
