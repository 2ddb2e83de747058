// Stand-in for Unity's ScriptableObject, TextAsset and Resources: data assets made in code or by the host, and a search over live objects.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        TextAsset(byte[] bytes) { m_Bytes = bytes; }

        // Host side: a text asset read from a file, named after it.
        public static TextAsset FromFile(string path)
        {
            return new TextAsset(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
        }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // Every live object of the type, active or not.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.LiveObjects().OfType<T>().ToArray();
        }
    }
}
