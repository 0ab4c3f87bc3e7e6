/*
 * Lets Lua call UIFloatTip.Create with one string from slot 1, which shows it as a rising tip
 * under UIMain. Only the success flag comes back, since Create returns nothing.
 */
using System;

public class Lua_IxsaNex_UIFloatTip : SLua.LuaObject {
	public Lua_IxsaNex_UIFloatTip() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Create_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			IxsaNex.UIFloatTip.Create(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"IxsaNex.UIFloatTip");
		addMember(l,new LuaInterface.LuaCSFunction(Create_s));
		createTypeMetatable(l,null, typeof(IxsaNex.UIFloatTip),typeof(UnityEngine.MonoBehaviour));
	}
}
