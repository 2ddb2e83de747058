// Stand-in for Unity's Renderer family (UnityEngine): Renderer, SpriteRenderer, MeshRenderer, LineRenderer, ParticleSystemRenderer keep materials, order, colour, sprite and positions as set; draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material sharedMat;
        private bool ownsMaterial;
        private readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return sharedMat; }
            set
            {
                sharedMat = value;
                ownsMaterial = false;
            }
        }

        // As in Unity: the first read copies the shared material into an instance that belongs to this renderer.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMat = sharedMat != null ? new Material(sharedMat) { name = sharedMat.name + " (Instance)" } : new Material((Shader)null);
                    ownsMaterial = true;
                }
                return sharedMat;
            }
            set
            {
                sharedMat = value;
                ownsMaterial = true;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.Clear();
            if (properties != null)
            {
                properties.values.CopyTo(block.values);
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            block.values.CopyTo(dest.values);
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2? m_Size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        public SpriteRenderer()
        {
        }

        // The size set on it, else the sprite's size in world units.
        public Vector2 size
        {
            get
            {
                if (m_Size.HasValue)
                {
                    return m_Size.Value;
                }
                if (sprite != null && sprite.pixelsPerUnit > 0f)
                {
                    return new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
                }
                return new Vector2(0f, 0f);
            }
            set { m_Size = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
        public MeshRenderer()
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Vector3 flip { get; set; }
        public Vector3 pivot { get; set; }

        public ParticleSystemRenderer()
        {
        }
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> positions = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        private Gradient gradient = new Gradient();

        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public LineRenderer()
        {
        }

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                while (positions.Count > value)
                {
                    positions.RemoveAt(positions.Count - 1);
                }
                while (positions.Count < value)
                {
                    positions.Add(Vector3.zero);
                }
            }
        }

        // Returns a copy, as Unity does: changes show only once assigned back.
        public Gradient colorGradient
        {
            get { return CopyOf(gradient); }
            set { gradient = CopyOf(value); }
        }

        private static Gradient CopyOf(Gradient source)
        {
            Gradient copy = new Gradient();
            if (source != null)
            {
                copy.SetKeys(source.colorKeys, source.alphaKeys);
            }
            return copy;
        }

        /// <summary>
        /// An index outside the positions is skipped silently here, where Unity reports an
        /// out-of-bounds error.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Count)
            {
                positions[index] = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < positions.Count ? positions[index] : Vector3.zero;
        }

        // As in Unity, fills at most positionCount positions; positionCount is not changed.
        public void SetPositions(Vector3[] positions)
        {
            int n = System.Math.Min(positions.Length, this.positions.Count);
            for (int i = 0; i < n; i++)
            {
                this.positions[i] = positions[i];
            }
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = System.Math.Min(positions.Length, this.positions.Count);
            for (int i = 0; i < n; i++)
            {
                positions[i] = this.positions[i];
            }
            return n;
        }
    }
}
