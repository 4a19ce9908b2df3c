/*
 * Gives a subclass a flat text form of its own fields and rebuilds an instance from that text.
 * Reflection picks the non-public instance fields of T that carry SerializeField. ToString joins
 * their values with a fixed separator. FromString splits on that separator and assigns the pieces
 * back by position. Both sides run the same field query, so the Nth piece always meets the Nth
 * field.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

[Serializable]
public abstract class CustomSaveBase<T> where T : CustomSaveBase<T>, new()
{
    public override string ToString()
    {
        // The field list is looked up on the first call and cached in the instance for later
        // calls.
        if (serializableFields == null)
        {
            this.serializableFields = new List<FieldInfo>(
                from f in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                where f.GetCustomAttributes(true).Any(a => a is SerializeField)
                select f
            );
        }

        string ret = "";
        for (int i = 0; i < serializableFields.Count; i++)
        {
            // Each value goes through its own ToString, so a null field throws here.
            ret += serializableFields[i].GetValue(this).ToString();
            // Separators go only between values, e.g. "a", 3, true gives "a#&&#3#&&#True".
            if (i < serializableFields.Count - 1)
            {
                ret += SEPERATION_CHARS;
            }
        }
        return ret;
    }
    public static T FromString(string value)
    {
        T ret = new T();
        // StringSplitOptions.None keeps empty pieces, so an empty string value still fills its
        // position. A value that contains the separator yields extra pieces and breaks the count
        // check below.
        string[] fieldValues = value.Split(new string[] { SEPERATION_CHARS }, StringSplitOptions.None);
        // Assigned to the new instance, so a later ToString on it reuses this list instead of
        // reflecting again.
        ret.serializableFields = new List<FieldInfo>(
                from f in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                where f.GetCustomAttributes(true).Any(a => a is SerializeField)
                select f
            );
        // If the piece count differs from the field count, nothing is assigned and the instance
        // keeps its constructor defaults.
        if (ret.serializableFields.Count == fieldValues.Length)
        {
            for (int i = 0; i < ret.serializableFields.Count; i++)
            {
                // Only string, float, int, bool and the four serializable vector types are read
                // back; fields of any other type stay at their defaults. The Parse calls throw on
                // malformed text.
                if (ret.serializableFields[i].FieldType == typeof(string))
                {
                    ret.serializableFields[i].SetValue(ret, fieldValues[i]);
                }
                else if (ret.serializableFields[i].FieldType == typeof(float))
                {
                    ret.serializableFields[i].SetValue(ret, float.Parse(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(int))
                {
                    ret.serializableFields[i].SetValue(ret, int.Parse(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(bool))
                {
                    ret.serializableFields[i].SetValue(ret, bool.Parse(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(SerializableVector2))
                {
                    // The vector types rebuild themselves from their own piece, which is whatever
                    // their ToString produced in the forward direction.
                    ret.serializableFields[i].SetValue(ret, new SerializableVector2(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(SerializableVector3))
                {
                    ret.serializableFields[i].SetValue(ret, new SerializableVector3(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(SerializableVector2Int))
                {
                    ret.serializableFields[i].SetValue(ret, new SerializableVector2Int(fieldValues[i]));
                }
                else if (ret.serializableFields[i].FieldType == typeof(SerializableVector3Int))
                {
                    ret.serializableFields[i].SetValue(ret, new SerializableVector3Int(fieldValues[i]));
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Example: fields "a" and 3 serialize to "a#&amp;&amp;#3", and splitting that gives back ["a",
    /// "3"].
    /// </summary>
    private const string SEPERATION_CHARS = "#&&#";
    /// <summary>
    /// This field has no SerializeField, so it never appears in its own list.
    /// </summary>
    private List<FieldInfo> serializableFields;
}
