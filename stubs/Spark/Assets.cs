// Replacement for the studio's Spark framework: its asset loader, over blank placeholder prefabs listed in prefabs.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Spark
{
    public static class Assets
    {
        static Dictionary<string, string[]> list;
        static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
        static Dictionary<string, Type> types = new Dictionary<string, Type>();
        static GameObject holder;

        // The prefab (GameObject) or its component T; null when the list lacks the path or the prefab lacks T.
        public static T Load<T>(string path) where T : Object
        {
            path = Strip(path);
            if (list == null)
            {
                list = new Dictionary<string, string[]>();
                string file = Path.Combine(AppContext.BaseDirectory, "prefabs.txt");
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length > 0) list[Strip(w[0])] = w;
                }
            }
            if (!built.TryGetValue(path, out GameObject go) || go == null)
            {
                if (!list.TryGetValue(path, out string[] spec)) return null;
                built[path] = go = Build(path, spec);
            }
            return typeof(T) == typeof(GameObject) ? go as T : go.GetComponent(typeof(T)) as T;
        }

        static string Strip(string path) => path.EndsWith(".prefab") ? path.Substring(0, path.Length - 7) : path;

        // Prefabs live active under an inactive holder: they run no messages, and their copies start active.
        static GameObject Build(string path, string[] spec)
        {
            if (holder == null)
            {
                holder = new GameObject { name = "[Prefabs]" };
                holder.SetActive(false);
                holder.hideFlags = HideFlags.HideAndDontSave;
            }
            GameObject root = new GameObject { name = Path.GetFileName(path) }, go = root;
            root.transform.SetParent(holder.transform, false);
            foreach (string w in spec.Skip(1))
            {
                if (w[0] == '/')
                {
                    go = new GameObject { name = w.Substring(1) };
                    go.transform.SetParent(root.transform, false);
                }
                else
                {
                    Type t = Find(w);
                    if (go.GetComponent(t) == null) go.AddComponent(t);
                }
            }
            return root;
        }

        // A component class by simple or full name, in the assemblies that can hold one.
        static Type Find(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                string engine = typeof(Component).Assembly.GetName().Name;
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetName().Name == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine))
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                types[name] = type ?? throw new InvalidOperationException("prefabs.txt: no component class " + name);
            }
            return type;
        }
    }
}
