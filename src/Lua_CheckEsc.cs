/*
 * Lets Lua call CheckEsc.Begin with no arguments. The wrapper returns only the success flag, or an
 * error if Begin throws, and reg gives the type MonoBehaviour as parent.
 */
using System;

public class Lua_CheckEsc : SLua.LuaObject {
	public Lua_CheckEsc() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Begin_s(System.IntPtr l) {
		try {
			CheckEsc.Begin();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"CheckEsc");
		addMember(l,new LuaInterface.LuaCSFunction(Begin_s));
		createTypeMetatable(l,null, typeof(CheckEsc),typeof(UnityEngine.MonoBehaviour));
	}
}
