/*
 * Stores a 3D int vector in serializable fields and converts it to and from Vector3Int and comma
 * text like "1,2,3".
 */
using System;
using UnityEngine;

[Serializable]
public struct SerializableVector3Int
{


    [SerializeField] private int _x;
    [SerializeField] private int _y;
    [SerializeField] private int _z;

    public SerializableVector3Int(string values)
    {
        // Needs at least three parts; fewer throw IndexOutOfRangeException, non-integer parts
        // throw FormatException, and extra parts are ignored.
        var parsing = values.Split(',');
        _x = Convert.ToInt32(parsing[0]);
        _y = Convert.ToInt32(parsing[1]);
        _z = Convert.ToInt32(parsing[2]);
    }
    public SerializableVector3Int(int x, int y, int z)
    {
        _x = x;
        _y = y;
        _z = z;
    }

    public override string ToString()
    {
        return _x + "," + _y + "," + _z;
    }
    public void FromString(string values)
    {
        // Same parsing rules as the string constructor, applied to an existing value.
        var parsing = values.Split(',');
        _x = Convert.ToInt32(parsing[0]);
        _y = Convert.ToInt32(parsing[1]);
        _z = Convert.ToInt32(parsing[2]);
    }
    public void FromVector3Int(Vector3Int vector)
    {
        _x = vector.x;
        _y = vector.y;
        _z = vector.z;
    }
    public Vector3Int ToVector3Int()
    {
        return new Vector3Int(_x, _y, _z);
    }



}
