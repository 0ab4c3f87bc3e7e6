/*
 * Extends the Lua binding of UnityEngine.Transform with eight functions that read or write
 * position, local position, euler angles and local euler angles as three separate floats instead
 * of one Vector3. GetBindList hands the registration routine reg to SLua, and reg fetches the
 * table stored in the Lua registry under Transform's assembly-qualified name and adds each
 * function to it by name. Every Lua-callable wrapper only forwards to GetProperty or SetProperty
 * with a Property value, and those two do the work inside try/catch so that exceptions become Lua
 * errors. reg relies on the Transform table already being in the registry when it runs.
 */
using System;

using UnityEngine;

// For `[LuaBinder]`.
using SLua;

// For `LuaDLL` and `LuaCSFunction`.
using LuaInterface;

namespace SLua
{
    /// <summary>
    /// Adds functions that return multiple values (three floats while default Transform.position
    /// returns one Vector3), and setters that take three floats.
    /// </summary>
    [LuaBinder(4)]
    public class BindExtension
    {
        /// <summary>
        /// Each entry is an action that takes the Lua state pointer; here the only one is reg.
        /// </summary>
        public static System.Action<System.IntPtr>[] GetBindList()
        {
            System.Action<System.IntPtr>[] list = {
                UnityExtension.reg
            };
            return list;
        }

        private static class UnityExtension
        {
            public static void reg(IntPtr l)
            {
                Type type = typeof(UnityEngine.Transform);
                // Pushes the Transform table onto the stack; once a key and a function are pushed
                // above it, the table sits at -3, which is the index every later lua_settable
                // uses.
                LuaDLL.lua_getfield(l, LuaIndexes.LUA_REGISTRYINDEX, type.AssemblyQualifiedName);

                // Returns three floats representing position. Retrieves three values.
                LuaDLL.lua_pushstring(l, "GetPosition");
                LuaDLL.lua_pushcfunction(l, GetPosition);
                // lua_settable pops both the key and the function, so the table is back on top for
                // the next pair.
                LuaDLL.lua_settable(l, -3);

                // Returns three floats representing local position. Retrieves three values.
                LuaDLL.lua_pushstring(l, "GetLocalPosition");
                LuaDLL.lua_pushcfunction(l, GetLocalPosition);
                LuaDLL.lua_settable(l, -3);

                // Returns three floats representing euler angles. Retrieves three values.
                LuaDLL.lua_pushstring(l, "GetEulerAngles");
                LuaDLL.lua_pushcfunction(l, GetEulerAngles);
                LuaDLL.lua_settable(l, -3);

                // Returns three floats representing local euler angles. Retrieves three values.
                LuaDLL.lua_pushstring(l, "GetLocalEulerAngles");
                LuaDLL.lua_pushcfunction(l, GetLocalEulerAngles);
                LuaDLL.lua_settable(l, -3);

                // Sets the position directly. Takes three values.
                LuaDLL.lua_pushstring(l, "SetPosition");
                LuaDLL.lua_pushcfunction(l, SetPosition);
                LuaDLL.lua_settable(l, -3);

                // Sets the local position directly. Takes three values.
                LuaDLL.lua_pushstring(l, "SetLocalPosition");
                LuaDLL.lua_pushcfunction(l, SetLocalPosition);
                LuaDLL.lua_settable(l, -3);

                // Sets the euler angles directly. Takes three values.
                LuaDLL.lua_pushstring(l, "SetEulerAngles");
                LuaDLL.lua_pushcfunction(l, SetEulerAngles);
                LuaDLL.lua_settable(l, -3);

                // Sets the local euler angles directly. Takes three values.
                LuaDLL.lua_pushstring(l, "SetLocalEulerAngles");
                LuaDLL.lua_pushcfunction(l, SetLocalEulerAngles);
                LuaDLL.lua_settable(l, -3);

                // Pops the Transform table so that reg leaves the stack as it found it.
                LuaDLL.lua_pop(l, 1);
            }

            /// <summary>
            /// The attribute marks the static method as a LuaCSFunction callback so it can be
            /// handed to native Lua in AOT-compiled builds.
            /// </summary>
            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int GetPosition(IntPtr l)
            {
                return GetProperty(l, Property.Position);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int GetLocalPosition(IntPtr l)
            {
                return GetProperty(l, Property.LocalPosition);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int GetEulerAngles(IntPtr l)
            {
                return GetProperty(l, Property.EulerAngles);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int GetLocalEulerAngles(IntPtr l)
            {
                return GetProperty(l, Property.LocalEulerAngles);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int SetPosition(IntPtr l)
            {
                return SetProperty(l, Property.Position);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int SetLocalPosition(IntPtr l)
            {
                return SetProperty(l, Property.LocalPosition);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int SetEulerAngles(IntPtr l)
            {
                return SetProperty(l, Property.EulerAngles);
            }

            [MonoPInvokeCallback(typeof(LuaCSFunction))]
            static int SetLocalEulerAngles(IntPtr l)
            {
                return SetProperty(l, Property.LocalEulerAngles);
            }

            /// <summary>
            /// Selects which Transform vector the shared getter and setter work on; the four
            /// getters and four setters differ only in this value.
            /// </summary>
            private enum Property
            {
                Position, LocalPosition, EulerAngles, LocalEulerAngles
            }

            /// <summary>
            /// Takes the Transform from the first stack slot, reads the chosen vector and pushes
            /// its components in x, y, z order. For example, t:GetPosition() on a transform at (1,
            /// 2, 3) yields 1, 2, 3 in Lua.
            /// </summary>
            static int GetProperty(IntPtr l, Property prop)
            {
                try
                {
                    Transform self = (Transform) LuaObject.checkSelf(l);
                    // Zero-initialised so the variables are definitely assigned, because the
                    // switch has no default branch; each of the four enum values has its own case.
                    float x = 0;
                    float y = 0;
                    float z = 0;
                    switch (prop)
                    {
                        case Property.Position:
                        {
                            Vector3 vec = self.position;
                            x = vec.x; y = vec.y; z = vec.z;
                            break;
                        }
                        case Property.LocalPosition:
                        {
                            Vector3 vec = self.localPosition;
                            x = vec.x; y = vec.y; z = vec.z;
                            break;
                        }
                        case Property.EulerAngles:
                        {
                            Vector3 vec = self.eulerAngles;
                            x = vec.x; y = vec.y; z = vec.z;
                            break;
                        }
                        case Property.LocalEulerAngles:
                        {
                            Vector3 vec = self.localEulerAngles;
                            x = vec.x; y = vec.y; z = vec.z;
                            break;
                        }
                    }
                    LuaObject.pushValue(l, x);
                    LuaObject.pushValue(l, y);
                    LuaObject.pushValue(l, z);
                    // Tells Lua how many values were pushed.
                    return 3;
                }
                catch (Exception exp)
                {
                    // Turns the exception into a Lua error; its return value is passed through as
                    // the result count.
                    return LuaObject.error(l, exp);
                }
            }

            /// <summary>
            /// Reads the new components from stack slots 2, 3 and 4, after self in slot 1, and
            /// assigns them as a new Vector3 to the chosen property. For example,
            /// t:SetLocalEulerAngles(0, 90, 0) sets localEulerAngles to (0, 90, 0).
            /// </summary>
            static int SetProperty(IntPtr l, Property prop)
            {
                try
                {
                    Transform self = (Transform) LuaObject.checkSelf(l);
                    float x;
                    // All three arguments are checked before the switch, so if any check throws,
                    // the catch below runs and the Transform is left unchanged.
                    LuaObject.checkType(l, 2, out x);
                    float y;
                    LuaObject.checkType(l, 3, out y);
                    float z;
                    LuaObject.checkType(l, 4, out z);
                    switch (prop)
                    {
                        case Property.Position:
                            // The property is assigned a whole new Vector3 because Vector3 is a
                            // struct, and setting one component on the copy that the getter
                            // returns would not change the Transform.
                            self.position = new Vector3(x, y, z);
                            break;
                        case Property.LocalPosition:
                            self.localPosition = new Vector3(x, y, z);
                            break;
                        case Property.EulerAngles:
                            self.eulerAngles = new Vector3(x, y, z);
                            break;
                        case Property.LocalEulerAngles:
                            self.localEulerAngles = new Vector3(x, y, z);
                            break;
                    }
                    // Setters return no values to Lua.
                    return 0;
                }
                catch (Exception exp)
                {
                    return LuaObject.error(l, exp);
                }
            }
        }
    }
}
