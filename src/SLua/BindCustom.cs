/*
 * Hands SLua a list of registration callbacks for custom bound types; each entry takes the Lua
 * state pointer and registers one type's binding.
 */
using UnityEngine;
using System;

namespace SLua {
    [LuaBinderAttribute(3)]
	public class BindCustom
	{
        public BindCustom()
        {
        }

        /// <summary>
        /// Builds a new array on every call, with one reg delegate per bound type in the order
        /// listed here.
        /// </summary>
        public static Action<IntPtr>[] GetBindList()
        {
            Action<IntPtr>[] list = {
				global::Lua_SparkHelper.reg,
				global::Lua_Spark_Scheduler.reg,
				global::Lua_IxsaNex_GameBall.reg,
				global::Lua_FoodBall.reg,
				global::Lua_IxsaNex_GameWorld.reg,
				global::Lua_PlayerBall.reg,
				global::Lua_StarBall.reg,
				global::Lua_WhooseBall.reg,
				global::Lua_BoxsAnimation.reg,
				global::Lua_CheckEsc.reg,
				global::Lua_EffectManager.reg,
				global::Lua_SoundMonitor.reg,
				global::Lua_IxsaNex_Main.reg,
				global::Lua_ScrollRectScritp.reg,
				global::Lua_SelectServer.reg,
				global::Lua_IxsaNex_UIFloatTip.reg,
				global::Lua_IxsaNex_UIGameObject.reg,
				global::Lua_GameUtils.reg,
				global::Lua_Yaya.reg,
            };
            return list;
        }
	}
}
