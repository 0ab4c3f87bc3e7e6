// Stand-in for SLua's LuaObject (base of the generated Lua_* wrappers) and LuaDelegation, over KeraLua.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using KeraLua;
using LuaInterface;

namespace SLua
{
    public class LuaObject
    {
        // Callbacks handed to native Lua stay alive.
        static readonly List<KeraLua.LuaFunction> keep = new();

        internal static KeraLua.LuaFunction native(LuaCSFunction f)
        {
            var k = new KeraLua.LuaFunction(f);
            keep.Add(k);
            return k;
        }

        // Stack while a type registers: name, static members, instance members.
        public static void getTypeTable(IntPtr l, string t)
        {
            var s = Lua.FromIntPtr(l);
            s.PushString(t);
            s.NewTable();
            s.NewTable();
        }

        // f wrapped by a Lua closure that drops the leading true or raises the message.
        static void pushWrapped(Lua s, LuaCSFunction f)
        {
            if (f == null)
            {
                s.PushNil();
                return;
            }
            s.RawGetInteger(LuaRegistry.Index, LuaState.get(s).R[LuaState.Wrap]);
            s.PushCFunction(native(f));
            s.Call(1, 1);
        }

        internal static void addFunction(IntPtr l, string name, LuaCSFunction f, bool isStatic)
        {
            var s = Lua.FromIntPtr(l);
            pushWrapped(s, f);
            s.SetField(isStatic ? -3 : -2, name);
        }

        public static void addMember(IntPtr l, LuaCSFunction f)
        {
            string name = f.Method.Name;
            bool isStatic = name.EndsWith("_s");
            addFunction(l, isStatic ? name.Substring(0, name.Length - 2) : name, f, isStatic);
        }

        // A property is a table {getter, setter} among the members.
        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
        {
            var s = Lua.FromIntPtr(l);
            s.CreateTable(2, 0);
            pushWrapped(s, get);
            s.RawSetInteger(-2, 1);
            pushWrapped(s, set);
            s.RawSetInteger(-2, 2);
            s.SetField(instance ? -2 : -3, name);
        }

        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent = null)
        {
            var s = Lua.FromIntPtr(l);
            s.RawGetInteger(LuaRegistry.Index, LuaState.get(s).R[LuaState.Bind]);
            for (int i = 0; i < 3; i++)
                s.PushCopy(-4);
            if (parent != null)
                pushMeta(s, parent);
            else
                s.PushNil();
            if (con != null)
                s.PushCFunction(native(con));
            else
                s.PushNil();
            s.PushString(self.AssemblyQualifiedName);
            s.Call(6, 0);
            s.Pop(3);
        }

        static void pushMeta(Lua s, Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (s.GetField(LuaRegistry.Index, t.AssemblyQualifiedName) == LuaType.Table)
                    return;
                s.Pop(1);
            }
            s.GetField(LuaRegistry.Index, "slua.object");
        }

        public static void pushValue(IntPtr l, object o) => push(Lua.FromIntPtr(l), o);

        internal static void push(Lua s, object o)
        {
            if (o == null || (o is UnityEngine.Object u && u == null))
                s.PushNil();
            else if (o is bool b)
                s.PushBoolean(b);
            else if (o is string str)
                s.PushString(str);
            else if (o is float or double)
                s.PushNumber(Convert.ToDouble(o));
            else if (o is int or long or short or byte or ushort or uint or Enum)
                s.PushInteger(Convert.ToInt64(o));
            else if (o is LuaVar v)
                v.push(s);
            else
                pushObject(s, o);
        }

        // One userdata per object (weak cache), holding an id into the state's objects.
        static void pushObject(Lua s, object o)
        {
            var st = LuaState.get(s);
            bool byRef = !o.GetType().IsValueType;
            s.GetField(LuaRegistry.Index, "slua.cache");
            int id;
            if (byRef && st.ids.TryGetValue(o, out id))
            {
                if (s.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(1);
            }
            id = ++st.nextId;
            st.objs[id] = o;
            if (byRef)
                st.ids[o] = id;
            Marshal.WriteInt32(s.NewUserData(4), id);
            pushMeta(s, o.GetType());
            s.SetMetaTable(-2);
            s.PushCopy(-1);
            s.RawSetInteger(-3, id);
            s.Remove(-2);
        }

        internal static object toObject(Lua s, int i)
        {
            switch (s.Type(i))
            {
                case LuaType.Boolean: return s.ToBoolean(i);
                case LuaType.Number: return s.ToNumber(i);
                case LuaType.String: return s.ToString(i, false);
                case LuaType.Table: return new LuaTable(s, i);
                case LuaType.Function: return new LuaFunction(s, i);
                case LuaType.UserData: return userObject(s, i);
                default: return null;
            }
        }

        static object userObject(Lua s, int i)
        {
            if (!s.GetMetaTable(i))
                return null;
            bool ours = s.GetField(-1, "__cs") == LuaType.Boolean;
            s.Pop(2);
            object o = null;
            if (ours)
                LuaState.get(s).objs.TryGetValue(Marshal.ReadInt32(s.ToUserData(i)), out o);
            return o;
        }

        internal static object checkVar(Lua s, int n, Type t)
        {
            n = s.AbsIndex(n);
            LuaType lt = s.Type(n);
            if (t == typeof(object))
                return toObject(s, n);
            if (t == typeof(bool) && lt <= LuaType.Boolean)
                return s.ToBoolean(n);
            if (lt <= LuaType.Nil && !t.IsValueType)
                return null;
            if (t == typeof(string) && (lt == LuaType.String || lt == LuaType.Number))
            {
                s.PushCopy(n);
                string str = s.ToString(-1, false);
                s.Pop(1);
                return str;
            }
            if ((t.IsPrimitive || t.IsEnum) && lt == LuaType.Number)
            {
                if (t == typeof(float) || t == typeof(double))
                    return Convert.ChangeType(s.ToNumber(n), t);
                long? i = s.ToIntegerX(n);
                if (i == null)
                    throw new ArgumentException("number has no integer representation at argument " + n);
                return t.IsEnum ? Enum.ToObject(t, i.Value) : Convert.ChangeType(i.Value, t);
            }
            if ((t == typeof(LuaTable) && lt == LuaType.Table) || (t == typeof(LuaFunction) && lt == LuaType.Function))
                return toObject(s, n);
            if (t == typeof(string[]) && lt == LuaType.Table)
            {
                var a = new LuaTable(s, n);
                return Enumerable.Range(1, (int)s.RawLen(n)).Select(k => a[k]?.ToString()).ToArray();
            }
            if (typeof(Delegate).IsAssignableFrom(t) && lt == LuaType.Function)
                return LuaDelegation.make(s, n, t);
            object o = lt == LuaType.UserData ? userObject(s, n) : null;
            if (t.IsInstanceOfType(o))
                return o;
            throw new ArgumentException("expect " + t.Name + " at argument " + n + ", got " + (o?.GetType().Name ?? s.TypeName(lt)));
        }

        public static void checkType<T>(IntPtr l, int n, out T v) => v = (T)checkVar(Lua.FromIntPtr(l), n, typeof(T));

        public static object checkSelf(IntPtr l)
        {
            var s = Lua.FromIntPtr(l);
            object o = s.Type(1) == LuaType.UserData ? userObject(s, 1) : null;
            if (o == null)
                throw new Exception("expect self, got " + s.TypeName(s.Type(1)));
            return o;
        }

        public static bool matchType(IntPtr l, int total, int from, params Type[] ts)
        {
            if (total - from + 1 != ts.Length)
                return false;
            var s = Lua.FromIntPtr(l);
            for (int i = 0; i < ts.Length; i++)
            {
                try { checkVar(s, from + i, ts[i]); }
                catch (ArgumentException) { return false; }
            }
            return true;
        }

        public static int error(IntPtr l, Exception e)
        {
            var s = Lua.FromIntPtr(l);
            s.PushBoolean(false);
            s.PushString(e.Message);
            return 2;
        }
    }

    public class LuaDelegation : LuaObject
    {
        // A function assigns; {"+=", f} adds and {"-=", f} removes (0, 1, 2).
        public static int checkDelegate<T>(IntPtr l, int n, out T v)
        {
            var s = Lua.FromIntPtr(l);
            n = s.AbsIndex(n);
            if (s.Type(n) != LuaType.Table)
            {
                v = (T)checkVar(s, n, typeof(T));
                return 0;
            }
            s.RawGetInteger(n, 1);
            string op = s.ToString(-1, false);
            s.Pop(1);
            if (op != "+=" && op != "-=")
                throw new ArgumentException("expect a function or {\"+=\"/\"-=\", f} at argument " + n);
            s.RawGetInteger(n, 2);
            try { v = (T)checkVar(s, -1, typeof(T)); }
            finally { s.Pop(1); }
            return op == "+=" ? 1 : 2;
        }

        // The same function gives the same delegate while that delegate lives, so -= finds it.
        internal static Delegate make(Lua s, int n, Type t)
        {
            var st = LuaState.get(s);
            var key = (s.ToPointer(n), t);
            if (st.delegates.TryGetValue(key, out var w) && w.TryGetTarget(out Delegate d))
                return d;
            var m = t.GetMethod("Invoke");
            ParameterExpression[] ps = m.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression body = Expression.Call(Expression.Constant(new LuaFunction(s, n)), typeof(LuaFunction).GetMethod("call"),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (m.ReturnType != typeof(void))
                body = Expression.Convert(Expression.Call(typeof(Convert), "ChangeType", null, body, Expression.Constant(m.ReturnType)), m.ReturnType);
            d = Expression.Lambda(t, body, ps).Compile();
            if (st.delegates.Count % 256 == 255)
                foreach (var x in st.delegates.Where(x => !x.Value.TryGetTarget(out _)).ToList())
                    st.delegates.Remove(x.Key);
            st.delegates[key] = new WeakReference<Delegate>(d);
            return d;
        }
    }
}
