// Stand-in for Unity's UnityEngine.Resources (written for this project; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public static class Resources
{
    private static readonly Dictionary<string, GameObject> cache = new();

    /// <summary>
    /// Reads a text file of component type names next to the binary, unlike Unity, which loads
    /// serialized assets packed into the build.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
        if (!Resources.cache.ContainsKey(path) && File.Exists(file))
        {
            GameObject prefab = GameObject.CreatePrefab(Path.GetFileName(path));
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length > 0)
                    prefab.AddComponent(Resources.FindType(line.Trim()));
            }
            Resources.cache[path] = prefab;
        }
        return Resources.cache.GetValueOrDefault(path) as T;
    }

    private static Type FindType(string name)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            Type found = Array.Find(types, t => t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
            if (found != null)
                return found;
        }
        throw new InvalidOperationException("A prefab names an unknown component type: " + name);
    }
}
