// Stand-in for SLua's LuaState, LuaTable, LuaFunction and binder attributes, over KeraLua.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using KeraLua;

namespace SLua
{
    public class CustomLuaClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class LuaBinderAttribute : Attribute
    {
        public int order;

        public LuaBinderAttribute(int order)
        {
            this.order = order;
        }
    }

    public class LuaState : IDisposable
    {
        // Lua side of the binding: flag-checking wrappers, class tables, member lookup through parents.
        const string Boot = @"
local gc = ...
local reg = debug.getregistry()
reg['slua.cache'] = setmetatable({}, {__mode = 'v'})
local function chk(ok, ...) if ok then return ... end error((...), 0) end
local function wrap(f) return function(...) return chk(f(...)) end end
local function find(t, k)
    while t do local v = rawget(t, k) if v ~= nil then return v end t = rawget(t, '__parent') end
end
local function get(m, o, k)
    local v = find(m, k)
    if type(v) ~= 'table' then return v end
    return (v[1] or error('property ' .. k .. ' is write-only', 2))(o)
end
local function set(m, o, k, x)
    local v = find(m, k)
    if type(v) ~= 'table' or not v[2] then error('cannot set ' .. tostring(k), 2) end
    v[2](o, x)
end
local function index(o, k) return get(getmetatable(o), o, k) end
local function newindex(o, k, x) return set(getmetatable(o), o, k, x) end
reg['slua.object'] = {__index = index, __newindex = newindex, __gc = gc, __cs = true}
local function bind(name, S, I, P, ctor, aqn)
    I.__index, I.__newindex, I.__gc, I.__cs, I.__name, I.__static = index, newindex, gc, true, name, S
    if P then I.__parent, S.__parent = P, P.__static end
    reg[aqn] = I
    local c = _G
    for k in name:gmatch('[^.]+') do
        if rawget(c, k) == nil then rawset(c, k, {}) end
        c = rawget(c, k)
    end
    setmetatable(c, {__call = ctor and wrap(ctor), __index = function(t, k) return get(S, t, k) end,
        __newindex = function(t, k, x) return set(S, t, k, x) end})
end
local function path(p)
    local v = _G
    for k in p:gmatch('[^.]+') do v = type(v) == 'table' and v[k] or nil end
    return v
end
return wrap, bind, function(t, k) return t[k] end, function(t, k, v) t[k] = v end, path,
    function(c) local f, e = load(c, c) return (f or error(e, 0))() end,
    function(m) return debug.traceback(tostring(m), 2) end";

        internal const int Wrap = 0, Bind = 1, Get = 2, Set = 3, Find = 4, Run = 5, Trace = 6;
        static readonly Dictionary<IntPtr, LuaState> states = new();
        static readonly KeraLua.LuaFunction gcFn = gc;
        internal Lua lua;
        internal int[] R = new int[7];
        internal Dictionary<int, object> objs = new();
        internal Dictionary<object, int> ids = new(ReferenceEqualityComparer.Instance);
        internal Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new();
        internal ConcurrentQueue<int> unrefs = new();
        internal int nextId;

        public IntPtr L;

        public LuaState()
        {
            lua = new Lua(true) { Encoding = Encoding.UTF8 };
            L = lua.Handle;
            states[L] = this;
            if (lua.LoadString(Boot, "slua") != LuaStatus.OK)
                throw new Exception(lua.ToString(-1, false));
            lua.PushCFunction(gcFn);
            lua.Call(1, R.Length);
            for (int i = R.Length - 1; i >= 0; i--)
                R[i] = lua.Ref(LuaRegistry.Index);

            try { Assembly.Load("Assembly-CSharp"); } catch { }
            Assembly me = typeof(LuaState).Assembly;
            var binders = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == me || a.GetReferencedAssemblies().Any(r => r.Name == me.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Select(t => (t, b: t.GetCustomAttribute<LuaBinderAttribute>()))
                .Where(x => x.b != null)
                .OrderBy(x => x.b.order).ThenBy(x => x.t.FullName);
            foreach (var x in binders)
                foreach (Action<IntPtr> bind in (Action<IntPtr>[])x.t.GetMethod("GetBindList").Invoke(null, null))
                    bind(L);
        }

        internal static LuaState get(Lua s) => states[s.MainThread.Handle];

        // __gc of every userdata: the C# object is no longer held for Lua.
        static int gc(IntPtr l)
        {
            try
            {
                Lua s = Lua.FromIntPtr(l);
                LuaState st = get(s);
                int id = System.Runtime.InteropServices.Marshal.ReadInt32(s.ToUserData(1));
                if (st.objs.Remove(id, out object o) && st.ids.TryGetValue(o, out int k) && k == id)
                    st.ids.Remove(o);
            }
            catch
            {
            }
            return 0;
        }

        // References dropped by finalizers are released here, on the thread that runs Lua.
        internal void flush()
        {
            int r;
            while (lua != null && unrefs.TryDequeue(out r))
                lua.Unref(LuaRegistry.Index, r);
        }

        // Calls registry function fref: the first result, or a C# exception with the traceback.
        internal object invoke(int fref, params object[] args)
        {
            if (lua == null)
                throw new ObjectDisposedException("LuaState");
            flush();
            int top = lua.GetTop();
            lua.CheckStack(args.Length + 3);
            lua.RawGetInteger(LuaRegistry.Index, R[Trace]);
            lua.RawGetInteger(LuaRegistry.Index, fref);
            foreach (object a in args)
                LuaObject.push(lua, a);
            try
            {
                if (lua.PCall(args.Length, 1, top + 1) != LuaStatus.OK)
                    throw new Exception(lua.ToString(-1, false));
                return LuaObject.toObject(lua, -1);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        /// <summary>
        /// Only the chunk's first result comes back, or null if it returns none; SLua's doString
        /// gives an object array when a chunk returns several values.
        /// </summary>
        public object doString(string code) => invoke(R[Run], code);

        public LuaFunction getFunction(string key) => invoke(R[Find], key) as LuaFunction;

        public void Dispose()
        {
            if (lua == null)
                return;
            lua.Dispose();
            states.Remove(L);
            lua = null;
            L = IntPtr.Zero;
        }
    }

    public class LuaVar : IDisposable
    {
        internal LuaState state;
        internal int valueref;

        internal LuaVar()
        {
        }

        internal LuaVar(Lua s, int index)
        {
            state = LuaState.get(s);
            s.PushCopy(index);
            valueref = s.Ref(LuaRegistry.Index);
        }

        internal void push(Lua s) => s.RawGetInteger(LuaRegistry.Index, valueref);

        public void Dispose()
        {
            if (valueref > 0 && state.lua != null)
                state.lua.Unref(LuaRegistry.Index, valueref);
            valueref = 0;
            GC.SuppressFinalize(this);
        }

        ~LuaVar()
        {
            if (valueref > 0)
                state.unrefs.Enqueue(valueref);
        }
    }

    public class LuaTable : LuaVar, IEnumerable<LuaTable.TablePair>
    {
        public struct TablePair
        {
            public object key;
            public object value;
        }

        public LuaTable(LuaState state)
        {
            this.state = state;
            state.flush();
            state.lua.NewTable();
            valueref = state.lua.Ref(LuaRegistry.Index);
        }

        internal LuaTable(Lua s, int index) : base(s, index)
        {
        }

        public object this[string key] { get => get(key); set => set(key, value); }

        public object this[int key] { get => get(key); set => set(key, value); }

        object get(object key) => state.invoke(state.R[LuaState.Get], this, key);

        void set(object key, object value) => state.invoke(state.R[LuaState.Set], this, key, value);

        // The pairs as they are when the loop starts.
        public IEnumerator<TablePair> GetEnumerator()
        {
            Lua s = state.lua;
            var list = new List<TablePair>();
            int top = s.GetTop();
            push(s);
            s.PushNil();
            while (s.Next(top + 1))
            {
                list.Add(new TablePair { key = LuaObject.toObject(s, -2), value = LuaObject.toObject(s, -1) });
                s.Pop(1);
            }
            s.SetTop(top);
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LuaFunction : LuaVar
    {
        internal LuaFunction(Lua s, int index) : base(s, index)
        {
        }

        /// <summary>
        /// Only the first result comes back, or null if there is none; SLua's call gives an object
        /// array when the function returns several values.
        /// </summary>
        public object call(params object[] args) => state.invoke(valueref, args ?? new object[0]);
    }
}
