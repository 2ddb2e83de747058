// Stand-in for Unity's Shader (UnityEngine): Find gives one Shader per name, PropertyToID a stable id per name; compiles and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static readonly Dictionary<int, Texture> globalTextures = new Dictionary<int, Texture>();

        public bool isSupported { get { return true; } }

        /// <summary>
        /// Never returns null: an unknown name gets a new Shader, unlike Unity, which returns null
        /// when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (found)
            {
                Shader shader;
                if (!found.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader { name = name };
                    found[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            return NameHash.Of(name);
        }

        public static void SetGlobalTexture(int nameID, Texture value)
        {
            lock (globalTextures)
            {
                globalTextures[nameID] = value;
            }
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
            SetGlobalTexture(PropertyToID(name), value);
        }

        public static Texture GetGlobalTexture(int nameID)
        {
            lock (globalTextures)
            {
                Texture value;
                globalTextures.TryGetValue(nameID, out value);
                return value;
            }
        }
    }
}
