// Stand-in for the Unity engine (UnityEngine): textures, sprites, materials, renderers, particle systems and fonts, which keep their values and draw nothing.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        // A placeholder is 100x100 pixels at 100 pixels a unit: one unit square.
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public float pixelsPerUnit { get; private set; } = 100f;
        Vector2 normalizedPivot = new Vector2(0.5f, 0.5f);

        // Local bounds in units, around the pivot.
        public Bounds bounds
        {
            get
            {
                float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - normalizedPivot.x) * w, (0.5f - normalizedPivot.y) * h, 0f), new Vector3(w, h, 0f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.normalizedPivot = pivot;
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        // The renderer that made this material as its own copy (see Renderer.material).
        internal Renderer owner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material m_Material;

        // As in Unity, reading material gives this renderer its own copy of the shared material,
        // so changing its color changes no other renderer.
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this)
                {
                    m_Material = m_Material == null ? new Material() : new Material(m_Material);
                    m_Material.owner = this;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        // World bounds: a point at the transform's position, unless the renderer has a size.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's bounds, scaled by the transform's local scale, at the transform's position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 s = transform.localScale;
                Vector3 p = transform.position;
                return new Bounds(
                    new Vector3(p.x + local.center.x * s.x, p.y + local.center.y * s.y, p.z + local.center.z * s.z),
                    new Vector3(Mathf.Abs(local.size.x * s.x), Mathf.Abs(local.size.y * s.y), Mathf.Abs(local.size.z * s.z)));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Font : Object
    {
    }
}
