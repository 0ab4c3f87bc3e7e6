/*
 * Exposes BoxsAnimation's six static methods to Lua. Each wrapper reads its arguments from stack
 * slot 1 upward, calls the method, pushes true as a success flag and returns 1. An exception is
 * reported through error instead. reg puts the wrappers in the BoxsAnimation type table and gives
 * its metatable MonoBehaviour as parent.
 */
using System;

public class Lua_BoxsAnimation : SLua.LuaObject {
	public Lua_BoxsAnimation() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int BeginMove_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,2,out a2);
			SLua.LuaFunction a3;
			// The third argument stays a LuaFunction and is handed to BeginMove as it is, so Lua
			// passes a plain function here.
			checkType(l,3,out a3);
			BoxsAnimation.BeginMove(a1,a2,a3);
			// Only the success flag comes back, because no result of BeginMove is kept.
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			// The value error returns becomes the wrapper's result count, so every failure path
			// goes through it.
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int ClickDown_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			System.Single a2;
			// ClickDown, MoveBattlePage and MovePosition_X all take a GameObject followed by two
			// floats, read from slots 2 and 3.
			checkType(l,2,out a2);
			System.Single a3;
			checkType(l,3,out a3);
			BoxsAnimation.ClickDown(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveAnimation_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			BoxsAnimation.MoveAnimation(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveBattlePage_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			System.Single a2;
			checkType(l,2,out a2);
			System.Single a3;
			checkType(l,3,out a3);
			BoxsAnimation.MoveBattlePage(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int MovePosition_X_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			System.Single a2;
			checkType(l,2,out a2);
			System.Single a3;
			checkType(l,3,out a3);
			BoxsAnimation.MovePosition_X(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SetOpenSibling_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			System.Int32 a2;
			// SetOpenSibling's second argument is read as an Int32.
			checkType(l,2,out a2);
			BoxsAnimation.SetOpenSibling(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"BoxsAnimation");
		addMember(l,new LuaInterface.LuaCSFunction(BeginMove_s));
		addMember(l,new LuaInterface.LuaCSFunction(ClickDown_s));
		addMember(l,new LuaInterface.LuaCSFunction(MoveAnimation_s));
		addMember(l,new LuaInterface.LuaCSFunction(MoveBattlePage_s));
		addMember(l,new LuaInterface.LuaCSFunction(MovePosition_X_s));
		addMember(l,new LuaInterface.LuaCSFunction(SetOpenSibling_s));
		// The parent type lets Lua reach MonoBehaviour's members on a BoxsAnimation.
		createTypeMetatable(l,null, typeof(BoxsAnimation),typeof(UnityEngine.MonoBehaviour));
	}
}
