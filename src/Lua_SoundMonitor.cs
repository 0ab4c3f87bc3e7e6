/*
 * Binds SoundMonitor to Lua. It covers instance calls that read the volume and set sizes, a static
 * Get that takes a GameObject, the static minSize and maxSize fields, and a VolumeChanged delegate
 * that Lua can only write. Each callback type-checks its arguments off the stack, calls through,
 * and pushes a true flag before any result. Exceptions are routed to error.
 */
using System;
using UnityEngine;


public class Lua_SoundMonitor : SLua.LuaObject {
	public Lua_SoundMonitor() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetVolume(System.IntPtr l) {
		try {
			SoundMonitor self=(SoundMonitor)checkSelf(l);
			System.Single o;
			o=self.GetVolume();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SetSizes(System.IntPtr l) {
		try {
			SoundMonitor self=(SoundMonitor)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.SetSizes(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Get_s(System.IntPtr l) {
		try {
			UnityEngine.GameObject a1;
			checkType(l,1,out a1);
			SoundMonitor o;
			o=SoundMonitor.Get(a1);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_minSize(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,SoundMonitor.minSize);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_minSize(System.IntPtr l) {
		try {
			System.Single v;
			checkType(l,2,out v);
			SoundMonitor.minSize=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_maxSize(System.IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,SoundMonitor.maxSize);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_maxSize(System.IntPtr l) {
		try {
			System.Single v;
			checkType(l,2,out v);
			SoundMonitor.maxSize=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int set_VolumeChanged(System.IntPtr l) {
		try {
			SoundMonitor self=(SoundMonitor)checkSelf(l);
			System.Action<System.Single> v;
			int op=SLua.LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.VolumeChanged=v;
			else if(op==1) self.VolumeChanged+=v;
			else if(op==2) self.VolumeChanged-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"SoundMonitor");
		addMember(l,new LuaInterface.LuaCSFunction(GetVolume));
		addMember(l,new LuaInterface.LuaCSFunction(SetSizes));
		addMember(l,new LuaInterface.LuaCSFunction(Get_s));
		addMember(l,"minSize", new LuaInterface.LuaCSFunction(get_minSize), new LuaInterface.LuaCSFunction(set_minSize),false);
		addMember(l,"maxSize", new LuaInterface.LuaCSFunction(get_maxSize), new LuaInterface.LuaCSFunction(set_maxSize),false);
		// The null getter makes VolumeChanged write-only from Lua, and true marks it as
		// per-instance. minSize and maxSize, being static, are registered with false.
		addMember(l,"VolumeChanged", null, new LuaInterface.LuaCSFunction(set_VolumeChanged),true);
		createTypeMetatable(l,null, typeof(SoundMonitor),typeof(UnityEngine.MonoBehaviour));
	}
}
