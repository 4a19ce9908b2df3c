using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Rich-text colour for an element's name.
    /// </summary>
    public static string GetColorForElement(SpellElement element)
    {
        switch (element)
        {
            case SpellElement.Fire: return "#FF6A1F";
            case SpellElement.Earth: return "#6FB43C";
            case SpellElement.Frost: return "#57C6E6";
            case SpellElement.Arcane: return "#A15AE0";
            case SpellElement.Blood: return "#C4142E";
            case SpellElement.Light: return "#FFE66B";
            default: return "#FFFFFF";
        }
    }

    public static Vector2 RotateVector(Vector2 v, float degrees)
    {
        return v.Rotate(degrees);
    }

    /// <summary>
    /// Moves a point outside the circle onto its edge, toward the centre.
    /// </summary>
    public static Vector2 LimitToCircle(Vector2 point, Vector2 centre, float radius)
    {
        return centre + Vector2.ClampMagnitude(point - centre, radius);
    }
}
