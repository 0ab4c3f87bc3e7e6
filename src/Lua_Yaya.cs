/*
 * Binds the static Yaya class to Lua: twenty-three methods and the lua table property. Every
 * wrapper reads its arguments from slot 1 on, since none of these are instance calls. It calls
 * Yaya and answers with a success flag, followed by the value for GetVolume and GetTimeStamp, or
 * with error when the call throws. Several wrappers fill trailing arguments with defaults when Lua
 * passes fewer, counting them with lua_gettop. Main.Update waits on Yaya.isYVTInitComplete before
 * it creates the GameWorld.
 */
using System;

public class Lua_Yaya : SLua.LuaObject {
	public Lua_Yaya() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Start_s(System.IntPtr l) {
		try {
			// Start takes nothing and returns nothing to Lua but the flag.
			Yaya.Start();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetVolume_s(System.IntPtr l) {
		try {
			System.Single o;
			// GetVolume's float is pushed after the flag, so Lua receives it as a number.
			o=Yaya.GetVolume();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Login_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.String[] a3;
			// The third argument must convert to a string array, given from Lua as an array of
			// strings.
			checkType(l,3,out a3);
			SLua.LuaFunction a4;
			// The callback stays a LuaFunction and is passed to Login as it is, without being
			// turned into a delegate as Scheduler's functions are.
			checkType(l,4,out a4);
			Yaya.Login(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Logout_s(System.IntPtr l) {
		try {
			Yaya.Logout();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Record_s(System.IntPtr l) {
		try {
			Yaya.Record();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int EndRecord_s(System.IntPtr l) {
		try {
			Yaya.EndRecord();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SendChannelVoiceMessage_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			// Both arguments of SendChannelVoiceMessage are strings and both are required.
			Yaya.SendChannelVoiceMessage(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Play_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			SLua.LuaFunction a2;
			checkType(l,2,out a2);
			// Play takes a string and a LuaFunction callback, both required.
			Yaya.Play(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int StopPlay_s(System.IntPtr l) {
		try {
			// StopPlay, like Logout, Record and EndRecord, takes no arguments.
			Yaya.StopPlay();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTimeStamp_s(System.IntPtr l) {
		try {
			System.String o;
			// GetTimeStamp returns a string, pushed after the flag.
			o=Yaya.GetTimeStamp();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SendP2PTextMessage_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			// The single form takes three strings.
			Yaya.SendP2PTextMessage(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SendP2PTextMessages_s(System.IntPtr l) {
		try {
			System.String[] a1;
			// The plural form takes a string array in place of the first string.
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			Yaya.SendP2PTextMessages(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int LoginChannel_s(System.IntPtr l) {
		try {
			// The first three arguments are required (string, int, string). With only those, argc
			// is 3 and the fourth argument is null, so LoginChannel("a", 1, "b") passes ("a", 1,
			// "b", null).
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.String a1;
			checkType(l,1,out a1);
			System.Int32 a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			System.String a4=null;
			if(argc>=4) checkType(l,4,out a4);
			Yaya.LoginChannel(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int LogoutChannel_s(System.IntPtr l) {
		try {
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.Boolean a3=false;
			// The third argument defaults to false when Lua passes only two.
			if(argc>=3) checkType(l,3,out a3);
			Yaya.LogoutChannel(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SendChannelTextMessage_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			Yaya.SendChannelTextMessage(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetChannelHistoryMsg_s(System.IntPtr l) {
		try {
			// Only the string is required. GetChannelHistoryMsg("x") becomes
			// GetChannelHistoryMsg("x", 0, -100), and GetChannelHistoryMsg("x", 5) becomes ("x",
			// 5, -100).
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.String a1;
			checkType(l,1,out a1);
			System.Int32 a2=0;
			if(argc>=2) checkType(l,2,out a2);
			System.Int32 a3=-100;
			if(argc>=3) checkType(l,3,out a3);
			Yaya.GetChannelHistoryMsg(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int CloudMsgRequest_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			// CloudMsgRequest takes a single string.
			Yaya.CloudMsgRequest(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Mylog_s(System.IntPtr l) {
		try {
			// The first argument is required and up to five more are optional; missing ones are
			// null. Anything past the sixth slot is never read, so Mylog(1, 2, 3, 4, 5, 6, 7)
			// drops the 7.
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.Object a1;
			checkType(l,1,out a1);
			System.Object a2=null;
			if(argc>=2) checkType(l,2,out a2);
			System.Object a3=null;
			if(argc>=3) checkType(l,3,out a3);
			System.Object a4=null;
			if(argc>=4) checkType(l,4,out a4);
			System.Object a5=null;
			if(argc>=5) checkType(l,5,out a5);
			System.Object a6=null;
			if(argc>=6) checkType(l,6,out a6);
			Yaya.Mylog(a1,a2,a3,a4,a5,a6);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int YVTlogin_s(System.IntPtr l) {
		try {
			// The second argument defaults to 1, so YVTlogin("x") calls YVTlogin("x", 1).
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.String a1;
			checkType(l,1,out a1);
			System.Int32 a2=1;
			if(argc>=2) checkType(l,2,out a2);
			Yaya.YVTlogin(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int YVTlogout_s(System.IntPtr l) {
		try {
			// YVTlogout and YVTDestroy take no arguments.
			Yaya.YVTlogout();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int YVTDestroy_s(System.IntPtr l) {
		try {
			Yaya.YVTDestroy();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int YVTmic_s(System.IntPtr l) {
		try {
			System.Boolean a1;
			// YVTmic reads a Boolean from slot 1, then a string from slot 2.
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			Yaya.YVTmic(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int YVTmodeSettingReq_s(System.IntPtr l) {
		try {
			System.Int32 a1;
			// YVTmodeSettingReq reads a single Int32.
			checkType(l,1,out a1);
			Yaya.YVTmodeSettingReq(a1);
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
			// The getter pushes whatever table Yaya.lua holds right now, after the flag.
			pushValue(l,Yaya.lua);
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
			// The new value is read from slot 2, and only the flag is returned.
			checkType(l,2,out v);
			Yaya.lua=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"Yaya");
		addMember(l,new LuaInterface.LuaCSFunction(Start_s));
		addMember(l,new LuaInterface.LuaCSFunction(GetVolume_s));
		addMember(l,new LuaInterface.LuaCSFunction(Login_s));
		addMember(l,new LuaInterface.LuaCSFunction(Logout_s));
		addMember(l,new LuaInterface.LuaCSFunction(Record_s));
		addMember(l,new LuaInterface.LuaCSFunction(EndRecord_s));
		addMember(l,new LuaInterface.LuaCSFunction(SendChannelVoiceMessage_s));
		addMember(l,new LuaInterface.LuaCSFunction(Play_s));
		addMember(l,new LuaInterface.LuaCSFunction(StopPlay_s));
		addMember(l,new LuaInterface.LuaCSFunction(GetTimeStamp_s));
		addMember(l,new LuaInterface.LuaCSFunction(SendP2PTextMessage_s));
		addMember(l,new LuaInterface.LuaCSFunction(SendP2PTextMessages_s));
		addMember(l,new LuaInterface.LuaCSFunction(LoginChannel_s));
		addMember(l,new LuaInterface.LuaCSFunction(LogoutChannel_s));
		addMember(l,new LuaInterface.LuaCSFunction(SendChannelTextMessage_s));
		addMember(l,new LuaInterface.LuaCSFunction(GetChannelHistoryMsg_s));
		addMember(l,new LuaInterface.LuaCSFunction(CloudMsgRequest_s));
		addMember(l,new LuaInterface.LuaCSFunction(Mylog_s));
		addMember(l,new LuaInterface.LuaCSFunction(YVTlogin_s));
		addMember(l,new LuaInterface.LuaCSFunction(YVTlogout_s));
		addMember(l,new LuaInterface.LuaCSFunction(YVTDestroy_s));
		addMember(l,new LuaInterface.LuaCSFunction(YVTmic_s));
		addMember(l,new LuaInterface.LuaCSFunction(YVTmodeSettingReq_s));
		// lua is the only member in these bindings registered with both a getter and a setter; the
		// false marks it as static.
		addMember(l,"lua", new LuaInterface.LuaCSFunction(get_lua), new LuaInterface.LuaCSFunction(set_lua),false);
		// Yaya has no parent type and is registered as a plain class.
		createTypeMetatable(l,null, typeof(Yaya));
	}
}
