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

        internal bool Has(int id)
        {
            return values.ContainsKey(id);
        }

        internal void Clear()
        {
            values.Clear();
        }

        internal bool IsEmpty
        {
            get { return values.Count == 0; }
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
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");

        internal readonly ShaderPropertyValues values;
        private readonly HashSet<string> keywords;

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            values = new ShaderPropertyValues();
            keywords = new HashSet<string>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            values = new ShaderPropertyValues(source.values);
            keywords = new HashSet<string>(source.keywords);
            name = source.name;
        }

        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MainTexId); }
            set { SetTexture(MainTexId, value); }
        }

        public bool HasProperty(string name) { return values.Has(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return values.Has(nameID); }

        public void SetFloat(string name, float value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { values.Set(nameID, value); }
        public float GetFloat(string name) { return values.Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return values.Get(nameID, 0f); }

        public void SetColor(string name, Color value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { values.Set(nameID, value); }
        public Color GetColor(string name) { return values.Get(Shader.PropertyToID(name), Color.white); }
        public Color GetColor(int nameID) { return values.Get(nameID, Color.white); }

        public void SetVector(string name, Vector4 value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { values.Set(nameID, value); }
        public Vector4 GetVector(string name) { return values.Get(Shader.PropertyToID(name), new Vector4(0f, 0f, 0f, 0f)); }
        public Vector4 GetVector(int nameID) { return values.Get(nameID, new Vector4(0f, 0f, 0f, 0f)); }

        public void SetTexture(string name, Texture value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { values.Set(nameID, value); }
        public Texture GetTexture(string name) { return values.Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int nameID) { return values.Get<Texture>(nameID, null); }

        // Offsets are kept under the property name plus "_ST", the name Unity gives a texture's scale and offset.
        public void SetTextureOffset(string name, Vector2 value) { values.Set(Shader.PropertyToID(name + "_ST"), value); }
        public Vector2 GetTextureOffset(string name) { return values.Get(Shader.PropertyToID(name + "_ST"), new Vector2(0f, 0f)); }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly ShaderPropertyValues values = new ShaderPropertyValues();

        public bool isEmpty { get { return values.IsEmpty; } }

        public void Clear() { values.Clear(); }

        public void SetFloat(string name, float value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { values.Set(nameID, value); }
        public float GetFloat(string name) { return values.Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return values.Get(nameID, 0f); }

        public void SetColor(string name, Color value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { values.Set(nameID, value); }
        public Color GetColor(int nameID) { return values.Get(nameID, new Color(0f, 0f, 0f, 0f)); }

        public void SetVector(string name, Vector4 value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { values.Set(nameID, value); }
        public Vector4 GetVector(int nameID) { return values.Get(nameID, new Vector4(0f, 0f, 0f, 0f)); }

        public void SetTexture(string name, Texture value) { values.Set(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { values.Set(nameID, value); }
        public Texture GetTexture(int nameID) { return values.Get<Texture>(nameID, null); }
    }
}
