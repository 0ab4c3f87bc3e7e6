/*
 * Binds SelectServer to Lua with a constructor and four static query callbacks. Each callback
 * pushes a true flag and then its int, bool or new object, so every one returns 2 on success. reg
 * registers them under the name SelectServer.
 */
using System;


public class Lua_SelectServer : SLua.LuaObject {
	public Lua_SelectServer() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(System.IntPtr l) {
		try {
			SelectServer o;
			o=new SelectServer();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurServer_s(System.IntPtr l) {
		try {
			System.Int32 o;
			o=SelectServer.GetCurServer();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int TestLogin_s(System.IntPtr l) {
		try {
			System.Boolean o;
			o=SelectServer.TestLogin();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsForbidHotFix_s(System.IntPtr l) {
		try {
			System.Boolean o;
			o=SelectServer.IsForbidHotFix();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int EnableLog_s(System.IntPtr l) {
		try {
			System.Boolean o;
			o=SelectServer.EnableLog();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"SelectServer");
		addMember(l,new LuaInterface.LuaCSFunction(GetCurServer_s));
		addMember(l,new LuaInterface.LuaCSFunction(TestLogin_s));
		addMember(l,new LuaInterface.LuaCSFunction(IsForbidHotFix_s));
		addMember(l,new LuaInterface.LuaCSFunction(EnableLog_s));
		// Unlike the component bindings, a constructor callback is passed here and no base type
		// argument is given.
		createTypeMetatable(l,new LuaInterface.LuaCSFunction(constructor), typeof(SelectServer));
	}
}
