using System;
using System.Collections.ObjectModel;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Essentially the same as Transform.position, but casted to a Vector2.
    /// </summary>
    public static Vector2 Pos2D(this Transform t)
    {
        // The implicit Vector3 to Vector2 conversion drops z.
        return t.position;
    }

    /// <summary>
    /// Rotates the values of this vector by the given degrees.
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        return Quaternion.Euler(0, 0, degrees) * v;
    }

    //Parsing
    public static bool TryParseFloat(this string val, out float parsedVal)
    {
        try
        {
            // Convert.ToSingle uses the current culture; a null string gives 0 and returns true.
            parsedVal = System.Convert.ToSingle(val);
            return true;
        }
        catch (System.Exception)
        {
            // Any parse failure yields 0 and false rather than throwing.
            parsedVal = 0;
            return false;
        }
    }

    public static bool TryParseInt(this string val, out int parsedVal)
    {
        try
        {
            parsedVal = System.Convert.ToInt32(val);
            return true;
        }
        catch (System.Exception)
        {
            parsedVal = 0;
            return false;
        }
    }

    /// <summary>
    /// The first element that matches, or the default when none does.
    /// </summary>
    public static T Find<T>(this ReadOnlyCollection<T> collection, Predicate<T> match)
    {
        foreach (T item in collection)
        {
            if (match(item))
            {
                return item;
            }
        }
        return default(T);
    }
}
