// Replacement for the studio's Spark framework: its frame scheduler, clock and hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spark
{
    public static class Scheduler
    {
        class Entry { public Action a; public float start; public double due; public bool gone; }

        static List<Entry> updates = new List<Entry>(), timeouts = new List<Entry>();

        static Scheduler() { Host.onReset += () => { updates.Clear(); timeouts.Clear(); }; }

        // Every frame until removed; adding one already there does nothing.
        public static void Update(Action a)
        {
            if (!updates.Exists(e => !e.gone && e.a.Equals(a))) updates.Add(new Entry { a = a });
            Runner.Get();
        }

        // Once, on the first later frame when ms have passed (frame time).
        public static void Timeout(Action a, int ms)
        {
            timeouts.Add(new Entry { a = a, start = Time.time, due = Time.time * 1000.0 + ms });
            Runner.Get();
        }

        // Drops the update and every pending timeout of a (same target and method).
        public static void Remove(Action a)
        {
            foreach (Entry e in updates) e.gone |= e.a.Equals(a);
            foreach (Entry e in timeouts) e.gone |= e.a.Equals(a);
        }

        internal static void Tick()
        {
            float now = Time.time;
            foreach (Entry e in updates.ToArray())
            {
                if (!e.gone) e.a();
            }
            foreach (Entry e in timeouts.ToArray())
            {
                // Half a millisecond of slack absorbs float rounding in the summed frame time.
                if (!e.gone && now > e.start && now * 1000.0 >= e.due - 0.5)
                {
                    e.gone = true;
                    e.a();
                }
            }
            updates.RemoveAll(e => e.gone);
            timeouts.RemoveAll(e => e.gone);
        }
    }

    public static class Now
    {
        public static double totalMilliseconds => Time.realtimeSinceStartup * 1000.0;
    }

    // The hidden object that gives Spark its frame: scheduler, app events, coroutines.
    internal class Runner : MonoBehaviour
    {
        static Runner it;
        int width, height;

        internal static Runner Get()
        {
            if (it == null)
            {
                GameObject go = new GameObject { name = "[Spark]" };
                UnityEngine.Object.DontDestroyOnLoad(go);
                it = go.AddComponent<Runner>();
                it.width = Screen.width;
                it.height = Screen.height;
            }
            return it;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) SparkHelper.onAndroidBackPressed?.Invoke();
            if (Screen.width != width || Screen.height != height)
            {
                width = Screen.width;
                height = Screen.height;
                SparkHelper.onScreenSizeChanged?.Invoke(width, height);
            }
            Scheduler.Tick();
        }
    }
}
