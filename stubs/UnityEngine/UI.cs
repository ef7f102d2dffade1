// Stands in for Unity's UnityEngine.UI: graphics (Text, Image), selectables (Button, Slider, Scrollbar),
// ScrollRect (raises onValueChanged when its content moves or resizes) and a plain horizontal/vertical layout.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public virtual Material material { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// Empty in this stub; Unity's Button carries an onClick event that it raises on a click.
    /// </summary>
    public class Button : Selectable
    {

    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1f, val;

        public Direction direction { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return min; } set { min = value; Set(val); } }
        public float maxValue { get { return max; } set { max = value; Set(val); } }
        public float value { get { return val; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v == val) return;
            val = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [NonSerialized] bool seen;
        [NonSerialized] Vector4 lastContent, lastView;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }
        public Vector2 normalizedPosition { get { return new Vector2(GetNormalized(0), GetNormalized(1)); } }

        RectTransform ViewRect { get { return viewport != null ? viewport : (RectTransform)transform; } }

        // The content's min corner and size (x, y, width, height) in the view's space.
        Vector4 ContentBounds()
        {
            Rect r = content.rect;
            Vector3 a = ViewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
            Vector3 b = ViewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
            return new Vector4(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        float GetNormalized(int axis)
        {
            if (content == null) return 0f;
            Vector4 c = ContentBounds();
            Rect v = ViewRect.rect;
            float cMin = axis == 0 ? c.x : c.y, cSize = axis == 0 ? c.z : c.w;
            float vMin = axis == 0 ? v.xMin : v.yMin, vSize = axis == 0 ? v.width : v.height;
            if (cSize - vSize <= 1e-5f) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / (cSize - vSize);
        }

        void SetNormalized(int axis, float value)
        {
            if (content == null) return;
            Vector4 c = ContentBounds();
            Rect v = ViewRect.rect;
            float hidden = axis == 0 ? c.z - v.width : c.w - v.height;
            float delta = (axis == 0 ? v.xMin - c.x : v.yMin - c.y) - value * hidden;
            Vector2 p = content.anchoredPosition;
            if (axis == 0) p.x += delta; else p.y += delta;
            if (Math.Abs(delta) > 0.01f) content.anchoredPosition = p;
        }

        /// <summary>
        /// Raises the event on the first frame and whenever the content or view bounds change;
        /// there is no dragging, inertia or elasticity as in Unity's ScrollRect, so content moves
        /// only when code sets it.
        /// </summary>
        void LateUpdate()
        {
            if (content == null) return;
            Rect v = ViewRect.rect;
            Vector4 c = ContentBounds(), w = new Vector4(v.x, v.y, v.width, v.height);
            if (seen && c == lastContent && w == lastView) return;
            seen = true;
            lastContent = c;
            lastView = w;
            onValueChanged.Invoke(normalizedPosition);
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    // Lays out the active children from the top-left corner, one after another, and gives the group
    // its preferred length along the axis when a ContentSizeFitter on it asks for that.
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        void LateUpdate()
        {
            var rt = (RectTransform)transform;
            bool h = this is HorizontalLayoutGroup;
            float length = -spacing;
            foreach (Transform t in transform)
                if (t.gameObject.activeSelf && t is RectTransform c) length += spacing + (h ? c.rect.width : c.rect.height);
            ContentSizeFitter f = GetComponent<ContentSizeFitter>();
            if (f != null && (h ? f.horizontalFit : f.verticalFit) == ContentSizeFitter.FitMode.PreferredSize)
                rt.sizeDelta = h ? new Vector2(Math.Max(length, 0f), rt.sizeDelta.y) : new Vector2(rt.sizeDelta.x, Math.Max(length, 0f));
            Rect r = rt.rect;
            float pos = 0f;
            foreach (Transform t in transform)
            {
                if (!t.gameObject.activeSelf || !(t is RectTransform c)) continue;
                Rect cr = c.rect;
                c.anchoredPosition = h ? new Vector2(r.xMin + pos - cr.xMin, r.yMax - cr.yMax) : new Vector2(r.xMin - cr.xMin, r.yMax - pos - cr.yMax);
                pos += spacing + (h ? cr.width : cr.height);
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    /// <summary>
    /// Does no layout here, while Unity's GridLayoutGroup places the children in cells.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }

    /// <summary>
    /// Resizes nothing on its own in this stub; only the horizontal or vertical group reads its
    /// modes, whereas Unity's fitter sets the size itself.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }
}
