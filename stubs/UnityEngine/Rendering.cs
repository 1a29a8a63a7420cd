// Stand-in for UnityEngine's Camera, Renderer, SpriteRenderer, Material, Sprite, Texture,
// Texture2D, TextAsset, Rect, Plane, GeometryUtility, Gizmos and Random (Unity engine, not
// available here). Nothing is drawn: cameras, renderers and sprites keep the sizes the scripts
// compute with (an orthographic camera on a 16:9 screen, sprite bounds from rect / pixelsPerUnit
// and the scale), and the frustum test is real.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first active, enabled camera in the scene, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Host.Components())
                {
                    var cam = c as Camera;
                    if (cam != null && cam.isActiveAndEnabled)
                        return cam;
                }
                return null;
            }
        }

        public bool orthographic { get; set; } = true;
        /// <summary>Half the visible height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Width over height; the stand-in's screen is 16:9.</summary>
        public float aspect { get; set; } = 16f / 9f;
    }

    public class Renderer : Behaviour
    {
        Material m_Material;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>This renderer's own material, made on first read (a copy made by Instantiate
        /// gets its own too).</summary>
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.m_Owner != this)
                    m_Material = new Material(m_Material) { m_Owner = this };
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>Centred on the object; the sprite's size times the scale, zero without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = sprite == null ? Vector3.zero : sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public class Material : Object
    {
        internal Renderer m_Owner;
        public Color color { get; set; } = Color.white;

        internal Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                color = source.color;
            }
        }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>Centred on zero, size rect / pixelsPerUnit.</summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; false (size kept) when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < sig.Length; i++)
                if (data[i] != sig[i])
                    return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            float m = inNormal.magnitude;
            normal = m > 0 ? inNormal / m : Vector3.zero;
            distance = -Dot(normal, inPoint);
        }

        /// <summary>Signed: positive on the side the normal points to.</summary>
        public float GetDistanceToPoint(Vector3 point) { return Dot(normal, point) + distance; }

        static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    }

    public static class GeometryUtility
    {
        const float Near = 0.3f, Far = 1000f;

        /// <summary>Left, right, bottom, top, near, far, normals inward, of an orthographic camera's
        /// view box (the camera's rotation is not applied).</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var p = camera.transform.position;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(Vector3.right, p - Vector3.right * w),
                new Plane(-Vector3.right, p + Vector3.right * w),
                new Plane(Vector3.up, p - Vector3.up * h),
                new Plane(-Vector3.up, p + Vector3.up * h),
                new Plane(Vector3.forward, p + Vector3.forward * Near),
                new Plane(-Vector3.forward, p + Vector3.forward * Far),
            };
        }

        /// <summary>False when the box lies wholly outside any of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var c = bounds.center;
            var e = bounds.extents;
            foreach (var pl in planes)
            {
                var n = pl.normal;
                var corner = new Vector3(c.x + (n.x >= 0 ? e.x : -e.x), c.y + (n.y >= 0 ? e.y : -e.y), c.z + (n.z >= 0 ? e.z : -e.z));
                if (pl.GetDistanceToPoint(corner) < 0)
                    return false;
            }
            return true;
        }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        /// <summary>min inclusive, max exclusive (min when max is not above it).</summary>
        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }
        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)s_Random.NextDouble(); } }
    }
}
