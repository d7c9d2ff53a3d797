// Stand-in for the Unity engine (plain, see README): canvases and rect transforms. A RectTransform is
// the Transform of a UI object: its anchored position is its local position measured from its anchors
// in the parent's rect, and its rect follows its anchors, size and pivot. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class RectOffset
    {
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        Vector2 ParentSize { get { RectTransform p = parent as RectTransform; return p == null ? Vector2.zero : p.rect.size; } }

        // Where the anchors put the pivot in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                RectTransform p = parent as RectTransform;
                if (p == null) return Vector2.zero;
                Rect r = p.rect;
                return new Vector2(r.x + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), r.y + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { Vector2 p = value + AnchorReference; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public enum Axis { Horizontal, Vertical }

        // Sizes the rect along one axis, keeping its anchors and pivot.
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 s = ParentSize;
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - s.x * (m_AnchorMax.x - m_AnchorMin.x);
            else m_SizeDelta.y = size - s.y * (m_AnchorMax.y - m_AnchorMin.y);
        }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; } }
        public Vector2 pivot { get { return m_Pivot; } set { Vector2 p = anchoredPosition; m_Pivot = value; anchoredPosition = p; } }

        public Rect rect
        {
            get
            {
                Vector2 s = ParentSize;
                float w = s.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, h = s.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        // The rect's corners relative to the anchor corners.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(m_SizeDelta.x * m_Pivot.x, m_SizeDelta.y * m_Pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                m_SizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1f - m_Pivot.x), d.y * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(m_SizeDelta.x * (1f - m_Pivot.x), m_SizeDelta.y * (1f - m_Pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                anchoredPosition += new Vector2(d.x * m_Pivot.x, d.y * m_Pivot.y);
            }
        }
    }

    public static class RectTransformUtility
    {
        // A screen point on the rect's plane: the camera's view of it, or the screen itself for an
        // overlay canvas (no camera).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 p;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out p);
            Rect r = rect.rect;
            return p.x >= r.x && p.y >= r.y && p.x <= r.x + r.width && p.y <= r.y + r.height;
        }
    }
}
