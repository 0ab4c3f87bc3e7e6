/*
 * Binds GameBall for Lua: the static Create, the instance methods Destroy, Move and the two
 * separate animations, and a read-only visible property. Instance wrappers take the ball from slot
 * 1 through checkSelf, so their arguments begin at slot 2. Each wrapper answers with a leading
 * true and then any result, or with error on an exception.
 */
using System;

public class Lua_IxsaNex_GameBall : SLua.LuaObject {
	public Lua_IxsaNex_GameBall() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Create_s(System.IntPtr l) {
		try {
			// Create has no self, so argc counts only the arguments. Nine arguments give argc 9,
			// and the tenth then stays false.
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			System.Int32 a1;
			checkType(l,1,out a1);
			System.Boolean a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			System.String a4;
			checkType(l,4,out a4);
			System.String a5;
			checkType(l,5,out a5);
			System.String a6;
			checkType(l,6,out a6);
			System.String a7;
			checkType(l,7,out a7);
			System.Int32 a8;
			checkType(l,8,out a8);
			System.Single a9;
			checkType(l,9,out a9);
			System.Boolean a10=false;
			if(argc>=10) checkType(l,10,out a10);
			IxsaNex.GameBall o;
			o=IxsaNex.GameBall.Create(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10);
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Destroy(System.IntPtr l) {
		try {
			IxsaNex.GameBall self=(IxsaNex.GameBall)checkSelf(l);
			int argc=LuaInterface.LuaDLL.lua_gettop(l);
			IxsaNex.GameBall a1=null;
			// The argument is optional. Called with only the ball, argc is 1 and Destroy receives
			// null.
			if(argc>=2) checkType(l,2,out a1);
			self.Destroy(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Move(System.IntPtr l) {
		try {
			IxsaNex.GameBall self=(IxsaNex.GameBall)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.Boolean a6;
			// Move reads seven arguments after self: five floats, then two booleans at slots 7 and
			// 8, with no defaults.
			checkType(l,7,out a6);
			System.Boolean a7;
			checkType(l,8,out a7);
			self.Move(a1,a2,a3,a4,a5,a6,a7);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySaparateBackAnim(System.IntPtr l) {
		try {
			IxsaNex.GameBall self=(IxsaNex.GameBall)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			// Both separate animations take one float, read from slot 2.
			self.PlaySaparateBackAnim(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySaparateFrontAnim(System.IntPtr l) {
		try {
			IxsaNex.GameBall self=(IxsaNex.GameBall)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			self.PlaySaparateFrontAnim(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int get_visible(System.IntPtr l) {
		try {
			IxsaNex.GameBall self=(IxsaNex.GameBall)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.visible);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"IxsaNex.GameBall");
		addMember(l,new LuaInterface.LuaCSFunction(Create_s));
		addMember(l,new LuaInterface.LuaCSFunction(Destroy));
		addMember(l,new LuaInterface.LuaCSFunction(Move));
		addMember(l,new LuaInterface.LuaCSFunction(PlaySaparateBackAnim));
		addMember(l,new LuaInterface.LuaCSFunction(PlaySaparateFrontAnim));
		// visible has a getter and no setter, and true marks it as per instance, so Lua reads
		// ball.visible.
		addMember(l,"visible", new LuaInterface.LuaCSFunction(get_visible), null,true);
		// GameBall's parent is MonoBehaviour; FoodBall, PlayerBall, StarBall and WhooseBall are
		// registered with GameBall as their parent.
		createTypeMetatable(l,null, typeof(IxsaNex.GameBall),typeof(UnityEngine.MonoBehaviour));
	}
}
