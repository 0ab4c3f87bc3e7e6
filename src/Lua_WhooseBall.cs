using System;

public class Lua_WhooseBall : SLua.LuaObject {
	public Lua_WhooseBall() {
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	public static int Move(System.IntPtr l) {
		try {
			WhooseBall self=(WhooseBall)checkSelf(l);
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
	public static void reg(System.IntPtr l) {
		getTypeTable(l,"WhooseBall");
		addMember(l,new LuaInterface.LuaCSFunction(Move));
		createTypeMetatable(l,null, typeof(WhooseBall),typeof(IxsaNex.GameBall));
	}
}
