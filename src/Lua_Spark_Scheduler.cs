/*
 * Exposes Spark.Scheduler's three static methods to Lua. Each wrapper takes a Lua function from
 * slot 1 and turns it into a System.Action with checkDelegate before the call; Timeout also reads
 * an Int32 from slot 2. Only the success flag comes back.
 */
using System;

public class Lua_Spark_Scheduler : SLua.LuaObject {
	public Lua_Spark_Scheduler() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Update_s(System.IntPtr l) {
		try {
			System.Action a1;
			SLua.LuaDelegation.checkDelegate(l,1,out a1);
			Spark.Scheduler.Update(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Timeout_s(System.IntPtr l) {
		try {
			System.Action a1;
			SLua.LuaDelegation.checkDelegate(l,1,out a1);
			System.Int32 a2;
			checkType(l,2,out a2);
			// The Int32 is passed to Timeout unchanged.
			Spark.Scheduler.Timeout(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Remove_s(System.IntPtr l) {
		try {
			System.Action a1;
			SLua.LuaDelegation.checkDelegate(l,1,out a1);
			Spark.Scheduler.Remove(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"Spark.Scheduler");
		addMember(l,new LuaInterface.LuaCSFunction(Update_s));
		addMember(l,new LuaInterface.LuaCSFunction(Timeout_s));
		addMember(l,new LuaInterface.LuaCSFunction(Remove_s));
		// No parent type is given, because Scheduler is registered as a plain class.
		createTypeMetatable(l,null, typeof(Spark.Scheduler));
	}
}
