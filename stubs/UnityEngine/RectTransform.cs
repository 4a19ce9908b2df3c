// Stand-in for the engine (UnityEngine): RectTransform. Its anchored position is kept in the Transform's local
// position, measured from the anchor reference point inside the parent's rect, as in the engine.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        Vector2 ParentSize => parent is RectTransform p ? p.Size : Vector2.zero;
        Vector2 Size => sizeDelta + Vector2.Scale(ParentSize, anchorMax - anchorMin);

        // Where anchoredPosition is measured from, in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                if (!(parent is RectTransform p)) return Vector2.zero;
                var size = p.Size;
                var anchor = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return Vector2.Scale(size, anchor - p.pivot);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var d = sizeDelta;
            d[(int)axis] = size - ParentSize[(int)axis] * (anchorMax[(int)axis] - anchorMin[(int)axis]);
            sizeDelta = d;
        }
    }
}
