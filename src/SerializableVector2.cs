/*
 * Stores a 2D float vector in serializable fields and converts it to and from Unity's Vector2 and
 * a comma-separated text form, written and read with the invariant culture.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public struct SerializableVector2
{
    [SerializeField] private float _x;
    [SerializeField] private float _y;
    public SerializableVector2(string values)
    {
        var parsing = values.Split(',');
        _x = Convert.ToSingle(parsing[0], CultureInfo.InvariantCulture);
        _y = Convert.ToSingle(parsing[1], CultureInfo.InvariantCulture);
    }
    public SerializableVector2(float x, float y)
    {
        _x = x;
        _y = y;
    }

    /// <summary>
    /// Invariant culture keeps '.' as the decimal point so the ',' separator stays unambiguous; for
    /// example (1.5, -2) becomes "1.5,-2".
    /// </summary>
    public override string ToString()
    {
        return _x.ToString(CultureInfo.InvariantCulture) + "," + _y.ToString(CultureInfo.InvariantCulture);
    }
    public void FromString(string values)
    {
        var parsing = values.Split(',');
        _x = Convert.ToSingle(parsing[0], CultureInfo.InvariantCulture);
        _y = Convert.ToSingle(parsing[1], CultureInfo.InvariantCulture);
    }
    public void FromVector2(Vector2 vector)
    {
        _x = vector.x;
        _y = vector.y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(_x, _y);
    }
}
