/*
 * Makes GameUtils' three static helpers callable from Lua. Each wrapper reads its arguments from
 * slot 1 on, calls the helper, and pushes the success flag followed by the result. The metatable
 * has no parent type because GameUtils is a plain class.
 */
using System;

public class Lua_GameUtils : SLua.LuaObject {
	public Lua_GameUtils() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetParticleDuaration_s(System.IntPtr l) {
		try {
			UnityEngine.Transform a1;
			checkType(l,1,out a1);
			System.Single o;
			// This yields 0 when the transform has no particle systems under it.
			o=GameUtils.GetParticleDuaration(a1);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Angel_s(System.IntPtr l) {
		try {
			UnityEngine.Vector2 a1;
			checkType(l,1,out a1);
			System.Single o;
			// The angle is in degrees from +x, so (0, 1) gives 90.
			o=GameUtils.Angel(a1);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetIntersectPoint_s(System.IntPtr l) {
		try {
			UnityEngine.Vector2 a1;
			checkType(l,1,out a1);
			UnityEngine.Vector2 a2;
			checkType(l,2,out a2);
			System.Single a3;
			checkType(l,3,out a3);
			System.Single a4;
			checkType(l,4,out a4);
			UnityEngine.Vector2 o;
			// When target equals center, neither ratio is set and center itself is returned.
			o=GameUtils.GetIntersectPoint(a1,a2,a3,a4);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"GameUtils");
		addMember(l,new LuaInterface.LuaCSFunction(GetParticleDuaration_s));
		addMember(l,new LuaInterface.LuaCSFunction(Angel_s));
		addMember(l,new LuaInterface.LuaCSFunction(GetIntersectPoint_s));
		createTypeMetatable(l,null, typeof(GameUtils));
	}
}
