/*
 * Binds GameWorld to Lua with twelve instance methods and the static instance property. Each
 * instance wrapper takes the world from slot 1 through checkSelf and reads at most one argument,
 * from slot 2. After calling the method it returns the success flag, plus the result for the six
 * methods that return one: the group size, the game time and four state checks.
 */
using System;

public class Lua_IxsaNex_GameWorld : SLua.LuaObject {
	public Lua_IxsaNex_GameWorld() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SetPlayerButton(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Int32 a1;
			// SetPlayerButton gets an Int32 from slot 2, since slot 1 holds the world.
			checkType(l,2,out a1);
			self.SetPlayerButton(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SetController(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			UnityEngine.Vector2 a1;
			// SetController reads a Vector2 from slot 2.
			checkType(l,2,out a1);
			self.SetController(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int SetAlive(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Boolean a1;
			// SetAlive takes a single Boolean.
			checkType(l,2,out a1);
			self.SetAlive(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetGroupSize(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Single o;
			// An exception from GetGroupSize reaches Lua as an error rather than as a value; the
			// example host wraps its own call in a try for the same reason.
			o=self.GetGroupSize();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int ReLife(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			// ReLife, TriggerCamera and Clean take no arguments, so only the flag comes back.
			self.ReLife();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int GetGameTime(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Double o;
			// GetGameTime returns a double, which reaches Lua as a number; the example host prints
			// it as the seconds left.
			o=self.GetGameTime();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsGameStart(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Boolean o;
			// IsGameStart, IsGameEnd, IsDisconnected and IsConnected each return one Boolean after
			// the flag.
			o=self.IsGameStart();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsGameEnd(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Boolean o;
			o=self.IsGameEnd();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsDisconnected(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Boolean o;
			o=self.IsDisconnected();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int IsConnected(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			System.Boolean o;
			// The example host checks IsConnected before it asks for size and time.
			o=self.IsConnected();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int TriggerCamera(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			self.TriggerCamera();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Clean(System.IntPtr l) {
		try {
			IxsaNex.GameWorld self=(IxsaNex.GameWorld)checkSelf(l);
			self.Clean();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_instance(System.IntPtr l) {
		try {
			pushValue(l,true);
			// As a static getter it skips checkSelf and pushes GameWorld.instance, which is
			// whatever that field holds at the moment of the call.
			pushValue(l,IxsaNex.GameWorld.instance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"IxsaNex.GameWorld");
		addMember(l,new LuaInterface.LuaCSFunction(SetPlayerButton));
		addMember(l,new LuaInterface.LuaCSFunction(SetController));
		addMember(l,new LuaInterface.LuaCSFunction(SetAlive));
		addMember(l,new LuaInterface.LuaCSFunction(GetGroupSize));
		addMember(l,new LuaInterface.LuaCSFunction(ReLife));
		addMember(l,new LuaInterface.LuaCSFunction(GetGameTime));
		addMember(l,new LuaInterface.LuaCSFunction(IsGameStart));
		addMember(l,new LuaInterface.LuaCSFunction(IsGameEnd));
		addMember(l,new LuaInterface.LuaCSFunction(IsDisconnected));
		addMember(l,new LuaInterface.LuaCSFunction(IsConnected));
		addMember(l,new LuaInterface.LuaCSFunction(TriggerCamera));
		addMember(l,new LuaInterface.LuaCSFunction(Clean));
		// The false registers instance as static, unlike the per-instance methods above.
		addMember(l,"instance", new LuaInterface.LuaCSFunction(get_instance), null,false);
		// With MonoBehaviour as parent, Lua can also reach the component members on the world.
		createTypeMetatable(l,null, typeof(IxsaNex.GameWorld),typeof(UnityEngine.MonoBehaviour));
	}
}
