// Stand-in for Unity's Material and MaterialPropertyBlock (UnityEngine): keep float, colour, vector and texture properties by name or id; draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    // The property values of a Material or MaterialPropertyBlock, keyed by Shader.PropertyToID.
    internal sealed class ShaderPropertyValues
    {
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();

        internal ShaderPropertyValues()
        {
        }

        internal ShaderPropertyValues(ShaderPropertyValues other)
        {
            values = new Dictionary<int, object>(other.values);
        }

        internal void Set(int id, object value)
        {
            values[id] = value;
        }

        internal T Get<T>(int id, T fallback)
        {
            object value;
            return values.TryGetValue(id, out value) && value is T ? (T)value : fallback;
        }

        internal void Clear()
        {
            values.Clear();
        }

        internal void CopyTo(ShaderPropertyValues other)
        {
            foreach (KeyValuePair<int, object> pair in values)
            {
                other.values[pair.Key] = pair.Value;
            }
        }
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");

        internal readonly ShaderPropertyValues values;

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            values = new ShaderPropertyValues();
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            values = new ShaderPropertyValues(source.values);
            name = source.name;
        }

        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public void SetFloat(string name, float value) { values.Set(Shader.PropertyToID(name), value); }
        public float GetFloat(string name) { return values.Get(Shader.PropertyToID(name), 0f); }

        public void SetColor(string name, Color value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { values.Set(nameID, value); }
        public Color GetColor(string name) { return values.Get(Shader.PropertyToID(name), Color.white); }
        public Color GetColor(int nameID) { return values.Get(nameID, Color.white); }

        // Offsets are kept under the property name plus "_ST", the name Unity gives a texture's scale and offset.
        public void SetTextureOffset(string name, Vector2 value) { values.Set(Shader.PropertyToID(name + "_ST"), value); }
        /// <summary>
        /// Only the offset is kept, as a Vector2; in Unity the _ST value is a Vector4 with tiling
        /// in xy and offset in zw.
        /// </summary>
        public Vector2 GetTextureOffset(string name) { return values.Get(Shader.PropertyToID(name + "_ST"), new Vector2(0f, 0f)); }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly ShaderPropertyValues values = new ShaderPropertyValues();

        public void Clear() { values.Clear(); }

        public void SetFloat(int nameID, float value) { values.Set(nameID, value); }
        public float GetFloat(int nameID) { return values.Get(nameID, 0f); }

        public void SetColor(int nameID, Color value) { values.Set(nameID, value); }
        public Color GetColor(int nameID) { return values.Get(nameID, new Color(0f, 0f, 0f, 0f)); }

        public void SetVector(int nameID, Vector4 value) { values.Set(nameID, value); }
        public Vector4 GetVector(int nameID) { return values.Get(nameID, new Vector4(0f, 0f, 0f, 0f)); }

        public void SetTexture(int nameID, Texture value) { values.Set(nameID, value); }
        public Texture GetTexture(int nameID) { return values.Get<Texture>(nameID, null); }
    }
}
