/*
 * Registers FoodBall for Lua with no members of its own, under parent GameBall.
 */
using System;

public class Lua_FoodBall : SLua.LuaObject {
	public Lua_FoodBall() {
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"FoodBall");
		createTypeMetatable(l,null, typeof(FoodBall),typeof(IxsaNex.GameBall));
	}
}
