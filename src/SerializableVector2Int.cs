/*
 * Stores a 2D int vector in serializable fields, converting it to and from Vector2Int and text
 * such as "3,-4".
 */
using System;
using UnityEngine;

[Serializable]
public struct SerializableVector2Int
{
    [SerializeField]
    private int _x;
    [SerializeField]
    private int _y;
    public SerializableVector2Int(string values)
    {
        // Parts beyond the second are ignored; a missing second part throws
        // IndexOutOfRangeException and a non-integer part throws FormatException.
        var parsing = values.Split(',');
        _x = Convert.ToInt32(parsing[0]);
        _y = Convert.ToInt32(parsing[1]);
    }
    public SerializableVector2Int(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public override string ToString()
    {
        return _x + "," + _y;
    }
    public void FromString(string values)
    {
        var parsing = values.Split(',');
        _x = Convert.ToInt32(parsing[0]);
        _y = Convert.ToInt32(parsing[1]);
    }
    public void FromVector2Int(Vector2Int vector)
    {
        _x = vector.x;
        _y = vector.y;
    }

    public Vector2Int ToVector2Int()
    {
        return new Vector2Int(_x, _y);
    }
}
