/*
 * Exposes EffectManager's Play and its static Instance property to Lua. Play is an instance call:
 * the manager comes from slot 1, the name and position from slots 2 and 3, and an optional flag
 * from slot 4 that defaults to true.
 */
using System;

public class Lua_EffectManager : SLua.LuaObject {
	public Lua_EffectManager() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Play(System.IntPtr l) {
		try {
			EffectManager self=(EffectManager)checkSelf(l);
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.String a1;
			checkType(l,2,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,3,out a2);
			System.Boolean a3=true;
			// argc counts self as well, so a call with only a name and a position gives argc 3 and
			// keeps the default true.
			if(argc>=4) checkType(l,4,out a3);
			UnityEngine.Transform o;
			o=self.Play(a1,a2,a3);
			pushValue(l,true);
			pushValue(l,o);
			// Two values are returned: the flag and the Transform that Play returns.
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_Instance(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,EffectManager.Instance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"EffectManager");
		addMember(l,new LuaInterface.LuaCSFunction(Play));
		// The false marks Instance as static, with no setter.
		addMember(l,"Instance", new LuaInterface.LuaCSFunction(get_Instance), null,false);
		createTypeMetatable(l,null, typeof(EffectManager),typeof(UnityEngine.MonoBehaviour));
	}
}
