/*
 * Axis restriction choices for dragging; Both is zero, the default.
 */
namespace InControl
{
	public enum DragAxis
	{
		Both,
		Horizontal,
		Vertical
	}
}
