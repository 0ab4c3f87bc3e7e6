/*
 * Gives Lua two members of IxsaNex.Main: the static instance, which Main.Awake sets, and a
 * read-only userId read from an instance. The example host fills userId from --user, which
 * defaults to 1.
 */
using System;

public class Lua_IxsaNex_Main : SLua.LuaObject {
	public Lua_IxsaNex_Main() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_instance(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,IxsaNex.Main.instance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_userId(System.IntPtr l) {
		try {
			IxsaNex.Main self=(IxsaNex.Main)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.userId);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"IxsaNex.Main");
		addMember(l,"instance", new LuaInterface.LuaCSFunction(get_instance), null,false);
		// The true marks userId as per instance, read through checkSelf.
		addMember(l,"userId", new LuaInterface.LuaCSFunction(get_userId), null,true);
		createTypeMetatable(l,null, typeof(IxsaNex.Main),typeof(UnityEngine.MonoBehaviour));
	}
}
