/*
 * Exposes the static UIGameObject.Begin to Lua. It needs two GameObjects; the three numbers after
 * them are optional and default to 0, 0 and 1, so Begin(a, b) equals Begin(a, b, 0, 0, 1). The
 * UIGameObject that Begin returns comes after the flag.
 */
using System;

public class Lua_IxsaNex_UIGameObject : SLua.LuaObject {
	public Lua_IxsaNex_UIGameObject() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Begin_s(System.IntPtr l) {
		try {
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			UnityEngine.GameObject a2;
			checkType(l,2,out a2);
			System.Single a3=0;
			if(argc>=3) checkType(l,3,out a3);
			System.Single a4=0;
			if(argc>=4) checkType(l,4,out a4);
			System.Single a5=1;
			if(argc>=5) checkType(l,5,out a5);
			IxsaNex.UIGameObject o;
			o=IxsaNex.UIGameObject.Begin(a1,a2,a3,a4,a5);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"IxsaNex.UIGameObject");
		addMember(l,new LuaInterface.LuaCSFunction(Begin_s));
		createTypeMetatable(l,null, typeof(IxsaNex.UIGameObject),typeof(UnityEngine.MonoBehaviour));
	}
}
