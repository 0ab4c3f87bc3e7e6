/*
 * Exposes the ScrollRectScritp component to Lua through SLua. Each static callback reads its
 * arguments from the Lua stack at l, calls the matching method or field on the component or its
 * class, and pushes a true success flag followed by any result. Instance callbacks take the
 * component from stack slot 1 through checkSelf, while static ones have no receiver. Any exception
 * thrown on the way is turned into a Lua error by error. reg builds the Lua type table from these
 * callbacks, so it has to run before scripts can reach any of them.
 */
using System;
using UnityEngine;

public class Lua_ScrollRectScritp : SLua.LuaObject {
	public Lua_ScrollRectScritp() {
	}
	/// <summary>
	/// In the drag handlers, slot 1 holds the component, so the PointerEventData comes from slot 2.
	/// They return 1 because only the success flag is pushed; the C# handler returns nothing to
	/// hand back.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int OnBeginDrag(System.IntPtr l) {
		try {
			// The explicit cast throws if slot 1 holds an object of another type. The catch below
			// reports that to Lua instead of letting it escape the native callback.
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			UnityEngine.EventSystems.PointerEventData a1;
			checkType(l,2,out a1);
			self.OnBeginDrag(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			// On failure, the result count comes from error rather than a fixed 1 or 2, so callers
			// must not assume the success-path layout.
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int OnEndDrag(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			UnityEngine.EventSystems.PointerEventData a1;
			checkType(l,2,out a1);
			self.OnEndDrag(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int OnDrag(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			UnityEngine.EventSystems.PointerEventData a1;
			checkType(l,2,out a1);
			self.OnDrag(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentPage_s(System.IntPtr l) {
		try {
			System.Int32 o;
			o=ScrollRectScritp.GetCurrentPage();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int LerpToPage_s(System.IntPtr l) {
		try {
			System.Int32 a1;
			checkType(l,1,out a1);
			ScrollRectScritp.LerpToPage(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_lua(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,ScrollRectScritp.lua);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_lua(System.IntPtr l) {
		try {
			SLua.LuaTable v;
			checkType(l,2,out v);
			ScrollRectScritp.lua=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_fastSwipeThresholdDistance(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.fastSwipeThresholdDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_fastSwipeThresholdDistance(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			System.Int32 v;
			checkType(l,2,out v);
			self.fastSwipeThresholdDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_fastSwipeThresholdTime(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.fastSwipeThresholdTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_fastSwipeThresholdTime(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.fastSwipeThresholdTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_decelerationRate(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.decelerationRate);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_decelerationRate(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.decelerationRate=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_startingPage(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.startingPage);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_startingPage(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			System.Int32 v;
			checkType(l,2,out v);
			self.startingPage=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_img(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.img);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_img(System.IntPtr l) {
		try {
			ScrollRectScritp self=(ScrollRectScritp)checkSelf(l);
			UnityEngine.UI.Image v;
			checkType(l,2,out v);
			self.img=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Registers every callback above under the Lua name ScrollRectScritp, so scripts depend on
	/// that exact string. Plain methods are added by delegate alone, and fields are added by name
	/// with a getter and a setter.
	/// </summary>
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"ScrollRectScritp");
		addMember(l,new LuaInterface.LuaCSFunction(OnBeginDrag));
		addMember(l,new LuaInterface.LuaCSFunction(OnEndDrag));
		addMember(l,new LuaInterface.LuaCSFunction(OnDrag));
		addMember(l,new LuaInterface.LuaCSFunction(GetCurrentPage_s));
		addMember(l,new LuaInterface.LuaCSFunction(LerpToPage_s));
		// The final flag is false for lua, which is backed by a static field, and true for the
		// five instance fields registered after it.
		addMember(l,"lua", new LuaInterface.LuaCSFunction(get_lua), new LuaInterface.LuaCSFunction(set_lua),false);
		addMember(l,"fastSwipeThresholdDistance", new LuaInterface.LuaCSFunction(get_fastSwipeThresholdDistance), new LuaInterface.LuaCSFunction(set_fastSwipeThresholdDistance),true);
		addMember(l,"fastSwipeThresholdTime", new LuaInterface.LuaCSFunction(get_fastSwipeThresholdTime), new LuaInterface.LuaCSFunction(set_fastSwipeThresholdTime),true);
		addMember(l,"decelerationRate", new LuaInterface.LuaCSFunction(get_decelerationRate), new LuaInterface.LuaCSFunction(set_decelerationRate),true);
		addMember(l,"startingPage", new LuaInterface.LuaCSFunction(get_startingPage), new LuaInterface.LuaCSFunction(set_startingPage),true);
		addMember(l,"img", new LuaInterface.LuaCSFunction(get_img), new LuaInterface.LuaCSFunction(set_img),true);
		// This runs after every addMember call so the metatable covers the full member set. No
		// constructor callback is supplied, and MonoBehaviour is named as the base type.
		createTypeMetatable(l,null, typeof(ScrollRectScritp),typeof(UnityEngine.MonoBehaviour));
	}
}
