// Stand-in for Unity's Texture, Texture2D, RenderTexture and Sprite (UnityEngine): sizes, settings and pixels as set; nothing is uploaded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// An array of any length is kept and later returned by GetPixels, unlike Unity, which
        /// rejects one whose length is not width times height.
        /// </summary>
        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }
    }

    public class RenderTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }
}
