/*
 * Binds the static SparkHelper utility to Lua: hierarchy helpers, object destruction, coroutine
 * start and stop, read-only version and path values, and three write-only callback hooks. Where C#
 * has overloads, the callback picks one at run time. AddChild_s picks by argument count and
 * RemoveChildren_s by the type of the first argument. When nothing matches, they return false with
 * a message instead of throwing. Every member is registered as static and no constructor is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Lua_SparkHelper : SLua.LuaObject {
	public Lua_SparkHelper() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Reload_s(System.IntPtr l) {
		try {
			SparkHelper.Reload();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsChild_s(System.IntPtr l) {
		try {
			UnityEngine.Transform a1;
			checkType(l,1,out a1);
			UnityEngine.Transform a2;
			checkType(l,2,out a2);
			System.Boolean o;
			// The two transforms are read from slots 1 and 2 and passed in that order, so swapping
			// them in Lua swaps IsChild's arguments.
			o=SparkHelper.IsChild(a1,a2);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int AddChild_s(System.IntPtr l) {
		try {
			// lua_gettop gives the argument count. For example, AddChild(x) gives argc 1 and calls
			// AddChild(a1), while AddChild(x, y) gives argc 2 and calls AddChild(a1, a2).
			int argc = LuaInterface.LuaDLL.lua_gettop(l);
			if(argc==1){
				UnityEngine.GameObject a1;
				checkType(l,1,out a1);
				UnityEngine.GameObject o;
				o=SparkHelper.AddChild(a1);
				pushValue(l,true);
				pushValue(l,o);
				return 2;
			}
			else if(argc==2){
				UnityEngine.GameObject a1;
				checkType(l,1,out a1);
				UnityEngine.GameObject a2;
				checkType(l,2,out a2);
				UnityEngine.GameObject o;
				o=SparkHelper.AddChild(a1,a2);
				pushValue(l,true);
				pushValue(l,o);
				return 2;
			}
			// Zero arguments, or three or more, land here. The false flag and the message string
			// make two return values, and no exception is raised.
			pushValue(l,false);
			LuaInterface.LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveChildren_s(System.IntPtr l) {
		try {
			int argc = LuaInterface.LuaDLL.lua_gettop(l);
			// matchType tests slot 1 against Transform first and GameObject second. A Transform
			// argument never reaches the GameObject branch, and any other type falls through to
			// the failure message.
			if(matchType(l,argc,1,typeof(UnityEngine.Transform))){
				UnityEngine.Transform a1;
				checkType(l,1,out a1);
				SparkHelper.RemoveChildren(a1);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,1,typeof(UnityEngine.GameObject))){
				UnityEngine.GameObject a1;
				checkType(l,1,out a1);
				SparkHelper.RemoveChildren(a1);
				pushValue(l,true);
				return 1;
			}
			pushValue(l,false);
			LuaInterface.LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Destroy_s(System.IntPtr l) {
		try {
			UnityEngine.Object a1;
			checkType(l,1,out a1);
			SparkHelper.Destroy(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int StartCoroutine_s(System.IntPtr l) {
		try {
			System.Collections.IEnumerator a1;
			checkType(l,1,out a1);
			UnityEngine.Coroutine o;
			// The IEnumerator is run through SparkHelper.StartCoroutine, and the resulting
			// Coroutine handle is pushed back. StopCoroutine_s takes an IEnumerator rather than
			// this handle.
			o=SparkHelper.StartCoroutine(a1);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int StopCoroutine_s(System.IntPtr l) {
		try {
			System.Collections.IEnumerator a1;
			checkType(l,1,out a1);
			SparkHelper.StopCoroutine(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_version(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,SparkHelper.version);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_onScreenSizeChanged(System.IntPtr l) {
		try {
			SparkHelper.OnScreenSizeChanged v;
			// This uses the same op codes as the other delegate setters: 0 assigns, 1 appends and
			// 2 removes. Other values change nothing.
			int op=SLua.LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) SparkHelper.onScreenSizeChanged=v;
			else if(op==1) SparkHelper.onScreenSizeChanged+=v;
			else if(op==2) SparkHelper.onScreenSizeChanged-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_onReload(System.IntPtr l) {
		try {
			System.Action v;
			int op=SLua.LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) SparkHelper.onReload=v;
			else if(op==1) SparkHelper.onReload+=v;
			else if(op==2) SparkHelper.onReload-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_onAndroidBackPressed(System.IntPtr l) {
		try {
			System.Action v;
			int op=SLua.LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) SparkHelper.onAndroidBackPressed=v;
			else if(op==1) SparkHelper.onAndroidBackPressed+=v;
			else if(op==2) SparkHelper.onAndroidBackPressed-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_dataPath(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,SparkHelper.dataPath);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_assetsPath(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,SparkHelper.assetsPath);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"SparkHelper");
		addMember(l,new LuaInterface.LuaCSFunction(Reload_s));
		addMember(l,new LuaInterface.LuaCSFunction(IsChild_s));
		addMember(l,new LuaInterface.LuaCSFunction(AddChild_s));
		addMember(l,new LuaInterface.LuaCSFunction(RemoveChildren_s));
		addMember(l,new LuaInterface.LuaCSFunction(Destroy_s));
		addMember(l,new LuaInterface.LuaCSFunction(StartCoroutine_s));
		addMember(l,new LuaInterface.LuaCSFunction(StopCoroutine_s));
		// version, dataPath and assetsPath get a null setter and are read-only from Lua. The three
		// hooks get a null getter, so they can only be assigned, added to or removed from.
		addMember(l,"version", new LuaInterface.LuaCSFunction(get_version), null,false);
		addMember(l,"onScreenSizeChanged", null, new LuaInterface.LuaCSFunction(set_onScreenSizeChanged),false);
		addMember(l,"onReload", null, new LuaInterface.LuaCSFunction(set_onReload),false);
		addMember(l,"onAndroidBackPressed", null, new LuaInterface.LuaCSFunction(set_onAndroidBackPressed),false);
		addMember(l,"dataPath", new LuaInterface.LuaCSFunction(get_dataPath), null,false);
		addMember(l,"assetsPath", new LuaInterface.LuaCSFunction(get_assetsPath), null,false);
		// Only the type is given, with no constructor and no base type.
		createTypeMetatable(l,null, typeof(SparkHelper));
	}
}
