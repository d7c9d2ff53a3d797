// Stand-in for the Unity engine (plain, see README): renderers, sprites, materials, meshes and fonts.
// Nothing is drawn: each keeps what is set on it.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1 }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1 }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public Gradient colorGradient { get; set; } = new Gradient();
    }

    /// <summary>
    /// Only size is kept; Unity's Bounds also has a center, extents, min and max.
    /// </summary>
    public struct Bounds
    {
        public Vector3 size { get; set; }
    }

    public sealed class Sprite : Object
    {
        float m_PixelsPerUnit = 100f;

        public Rect rect { get; private set; }

        // In world units.
        public Bounds bounds { get { return new Bounds { size = new Vector3(rect.width, rect.height) / m_PixelsPerUnit }; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        // The pixels are not kept: nothing draws them.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The texture and pivot are dropped as well, unlike Unity's Sprite, which keeps both.
            return new Sprite { rect = rect, m_PixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Texture2D : Texture { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, unlike Unity, which returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// These arrays are stored and handed back as given, so changing a returned array changes
        /// the mesh; Unity's getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        // Normals are for lighting, which nothing does here.
        public void RecalculateNormals() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        // As the engine: a filter without a mesh makes one when asked.
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
    }

    public sealed class Font : Object { }

    public struct SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };

        // "Default" is 0; the project's layers get their ids in the order they are first asked for.
        public static int NameToID(string name)
        {
            if (!s_Names.Contains(name)) s_Names.Add(name);
            return s_Names.IndexOf(name);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
