// Stand-in for the Unity engine (plain, see README): the UI's graphics (Graphic, Image, RawImage,
// Text), its mesh effects and the vertex helper they share. Nothing is drawn: each keeps what is
// set on it.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        // Asks for the mesh to be rebuilt; nothing is drawn.
        public virtual void SetVerticesDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }

        // The size of the sprite, in pixels.
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
    }

    // The vertices and triangles a graphic's mesh is built from.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Vertices[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            Clear();
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(i);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Adds a copy of the mesh, offset and tinted, under the original.
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            var output = new List<UIVertex>();
            foreach (UIVertex v in verts)
            {
                UIVertex s = v;
                s.position += (Vector3)effectDistance;
                Color32 c = effectColor;
                if (useGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
                s.color = c;
                output.Add(s);
            }
            output.AddRange(verts);
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow { }
}
