/*
 * Stores a 3D float vector in serializable fields and converts it to and from Vector3 and
 * comma-separated invariant-culture text, so the string reads the same under any machine locale.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public struct SerializableVector3
{


    [SerializeField] private float _x;
    [SerializeField] private float _y;
    [SerializeField] private float _z;

    public SerializableVector3(string values)
    {
        // Expects at least three parts: "1,2.5,-3" sets x=1, y=2.5, z=-3; extra parts are ignored
        // and fewer throw IndexOutOfRangeException.
        var parsing = values.Split(',');
        _x = Convert.ToSingle(parsing[0], CultureInfo.InvariantCulture);
        _y = Convert.ToSingle(parsing[1], CultureInfo.InvariantCulture);
        _z = Convert.ToSingle(parsing[2], CultureInfo.InvariantCulture);
    }
    public SerializableVector3(float x, float y, float z)
    {
        _x = x;
        _y = y;
        _z = z;
    }

    public override string ToString()
    {
        // Invariant formatting writes '.' decimals, so a locale's ',' decimal mark cannot collide
        // with the separator.
        return _x.ToString(CultureInfo.InvariantCulture) + "," + _y.ToString(CultureInfo.InvariantCulture) + "," + _z.ToString(CultureInfo.InvariantCulture);
    }
    public void FromString(string values)
    {
        var parsing = values.Split(',');
        _x = Convert.ToSingle(parsing[0], CultureInfo.InvariantCulture);
        _y = Convert.ToSingle(parsing[1], CultureInfo.InvariantCulture);
        _z = Convert.ToSingle(parsing[2], CultureInfo.InvariantCulture);
    }
    public void FromVector3(Vector3 vector)
    {
        _x = vector.x;
        _y = vector.y;
        _z = vector.z;
    }
    public Vector3 ToVector3()
    {
        return new Vector3(_x, _y, _z);
    }



}
