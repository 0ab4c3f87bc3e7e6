// Stand-in for SLua's generated bindings of the Unity types the game's Lua scripts use (only those members).
using System;
using LuaInterface;
using UnityEngine;

namespace SLua
{
    [LuaBinder(0)]
    public class BindUnity
    {
        public static Action<IntPtr>[] GetBindList()
        {
            return new Action<IntPtr>[]
            {
                l => Bind(l, typeof(UnityEngine.Object), null, null, x =>
                    Prop(x, "name", s => Self<UnityEngine.Object>(s).name, s => Self<UnityEngine.Object>(s).name = Arg<string>(s, 2))),
                l => Bind(l, typeof(GameObject), typeof(UnityEngine.Object), null, x =>
                {
                    Prop(x, "transform", s => Self<GameObject>(s).transform, null);
                    Prop(x, "activeSelf", s => Self<GameObject>(s).activeSelf, null);
                    LuaObject.addFunction(x, "SetActive", Act(s => Self<GameObject>(s).SetActive(Arg<bool>(s, 2))), false);
                }),
                l => Bind(l, typeof(Component), typeof(UnityEngine.Object), null, x =>
                {
                    Prop(x, "gameObject", s => Self<Component>(s).gameObject, null);
                    Prop(x, "transform", s => Self<Component>(s).transform, null);
                }),
                l => Bind(l, typeof(Behaviour), typeof(Component), null, null),
                l => Bind(l, typeof(MonoBehaviour), typeof(Behaviour), null, null),
                l => Bind(l, typeof(Transform), typeof(Component), null, x =>
                {
                    Prop(x, "position", s => Self<Transform>(s).position, s => Self<Transform>(s).position = Arg<Vector3>(s, 2));
                    Prop(x, "localPosition", s => Self<Transform>(s).localPosition, s => Self<Transform>(s).localPosition = Arg<Vector3>(s, 2));
                }),
                // Vectors travel boxed as userdata; a constructor's arguments follow the class table.
                l => Bind(l, typeof(Vector2), null, s => new Vector2(Arg<float>(s, 2), Arg<float>(s, 3)), x =>
                {
                    // The x and y properties get no setter here, though Unity's Vector2 fields are
                    // writable, so Lua scripts can read them but not assign them.
                    Prop(x, "x", s => Self<Vector2>(s).x, null);
                    Prop(x, "y", s => Self<Vector2>(s).y, null);
                }),
                l => Bind(l, typeof(Vector3), null, s => new Vector3(Arg<float>(s, 2), Arg<float>(s, 3), LuaDLL.lua_gettop(s) > 3 ? Arg<float>(s, 4) : 0), x =>
                {
                    // The x, y and z properties get no setter here, though Unity's Vector3 fields
                    // are writable, so Lua scripts can read them but not assign them.
                    Prop(x, "x", s => Self<Vector3>(s).x, null);
                    Prop(x, "y", s => Self<Vector3>(s).y, null);
                    Prop(x, "z", s => Self<Vector3>(s).z, null);
                }),
                l => Bind(l, typeof(Time), null, null, x =>
                {
                    Prop(x, "time", s => Time.time, null, false);
                    Prop(x, "deltaTime", s => Time.deltaTime, null, false);
                }),
                l => Bind(l, typeof(AudioListener), typeof(Behaviour), null, x =>
                    Prop(x, "volume", s => AudioListener.volume, s => AudioListener.volume = Arg<float>(s, 2), false)),
            };
        }

        static T Self<T>(IntPtr l) => (T)LuaObject.checkSelf(l);

        static T Arg<T>(IntPtr l, int n)
        {
            LuaObject.checkType(l, n, out T v);
            return v;
        }

        // SLua's convention: the success flag, then the result unless ret is false.
        static LuaCSFunction Fn(Func<IntPtr, object> f, bool ret = true)
        {
            return l =>
            {
                try
                {
                    object o = f(l);
                    LuaObject.pushValue(l, true);
                    if (!ret)
                        return 1;
                    LuaObject.pushValue(l, o);
                    return 2;
                }
                catch (Exception e)
                {
                    return LuaObject.error(l, e);
                }
            };
        }

        static LuaCSFunction Act(Action<IntPtr> f) => Fn(l => { f(l); return null; }, false);

        static void Bind(IntPtr l, Type t, Type parent, Func<IntPtr, object> ctor, Action<IntPtr> members)
        {
            LuaObject.getTypeTable(l, t.FullName);
            members?.Invoke(l);
            LuaObject.createTypeMetatable(l, ctor == null ? null : Fn(ctor), t, parent);
        }

        static void Prop(IntPtr l, string name, Func<IntPtr, object> get, Action<IntPtr> set, bool instance = true)
        {
            LuaObject.addMember(l, name, Fn(get), set == null ? null : Act(set), instance);
        }
    }
}
