// Stand-in for Unity's UnityEngine.Debug, Input and attributes (written for this project; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, E, Tab }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        // Stand-in only: filled by the host, cleared at the frame's end.
        public static readonly HashSet<KeyCode> keysDown = new();

        public static bool GetKeyDown(KeyCode key) => Input.keysDown.Contains(key);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
