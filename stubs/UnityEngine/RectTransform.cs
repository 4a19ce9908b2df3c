// Stand-in for the engine (UnityEngine): RectTransform. Nothing moves the anchors or the pivot from the centre of the
// parent's rect, so, as in the engine with such anchors, the anchored position is the Transform's local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var d = sizeDelta;
            d[(int)axis] = size;
            sizeDelta = d;
        }
    }
}
