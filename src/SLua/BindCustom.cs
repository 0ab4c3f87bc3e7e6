using UnityEngine;
using System;

namespace SLua {
    /// <summary>
    /// The number sets this binder's order among SLua binder classes.
    /// </summary>
    [LuaBinderAttribute(3)]
	public class BindCustom
	{
        public BindCustom()
        {
        }

        /// <summary>
        /// Each entry is a wrapper's reg method, which takes the native Lua state pointer. A type
        /// left out of this list is not reachable from Lua through it.
        /// </summary>
        public static Action<IntPtr>[] GetBindList()
        {
            // Generic types appear only as closed types, such as List<int> and
            // Dictionary<int,string>. Any other type arguments need their own wrapper entry.
            Action<IntPtr>[] list = {
				global::Lua_Spark_External_SparkSDK.reg,
				global::Lua_Spark_External_SparkSDK_Server.reg,
				global::Lua_Spark_External_SparkSDK_IOS.reg,
				global::Lua_Spark_External_SparkSDK_Android.reg,
				global::Lua_Spark_External_SparkSDK_Android_QQ.reg,
				global::Lua_Spark_External_SparkSDK_Android_MZW.reg,
				global::Lua_Spark_External_SparkSDKUtil.reg,
				global::Lua_Spark_FileHelper.reg,
				global::Lua_Spark_Language.reg,
				global::Lua_Spark_Locale.reg,
				global::Lua_SparkHelper.reg,
				global::Lua_Spark_UIScroller.reg,
				global::Lua_Spark_UITableView.reg,
				global::Lua_Spark_UITableViewCellTrigger.reg,
				global::Lua_Spark_UITableViewCell.reg,
				global::Lua_Spark_UIToggleButton.reg,
				global::Lua_Spark_UIContext.reg,
				global::Lua_Spark_UIScriptableView.reg,
				global::Lua_Spark_UIViewRoot.reg,
				global::Lua_Spark_Assets.reg,
				global::Lua_Spark_Disposable.reg,
				global::Lua_Spark_Now.reg,
				global::Lua_Spark_ObjectPool.reg,
				global::Lua_Spark_SceneHelper.reg,
				global::Lua_Spark_Scheduler.reg,
				global::Lua_Spark_Scheduler_Proxy.reg,
				global::Lua_IxsaNex_GameBall.reg,
				global::Lua_FoodBall.reg,
				global::Lua_IxsaNex_GameWorld.reg,
				global::Lua_PlayerBall.reg,
				global::Lua_StarBall.reg,
				global::Lua_WhooseBall.reg,
				global::Lua_BoxsAnimation.reg,
				global::Lua_CheckEsc.reg,
				global::Lua_CheckPing.reg,
				global::Lua_EffectManager.reg,
				global::Lua_EventTriggerListener.reg,
				global::Lua_SoundMonitor.reg,
				global::Lua_SpritesPlacer.reg,
				global::Lua_IxsaNex_Main.reg,
				global::Lua_NotificationManager.reg,
				global::Lua_ReplaceMaterial.reg,
				global::Lua_ScrollRectScritp.reg,
				global::Lua_SelectServer.reg,
				global::Lua_AddEffect.reg,
				global::Lua_IxsaNex_LoadImage.reg,
				global::Lua_IxsaNex_ModelPreviewRenderer.reg,
				global::Lua_IxsaNex_ScrollCircle.reg,
				global::Lua_IxsaNex_UIFloatTip.reg,
				global::Lua_IxsaNex_UIGameObject.reg,
				global::Lua_IxsaNex_UnityAdsButton.reg,
				global::Lua_CUtil.reg,
				global::Lua_GameUtils.reg,
				global::Lua_Yaya.reg,
				global::Lua_System_Collections_Generic_List_1_int.reg,
				global::Lua_System_Collections_Generic_Dictionary_2_int_string.reg,
				global::Lua_System_String.reg
            };
            return list;
        }
	}
}
