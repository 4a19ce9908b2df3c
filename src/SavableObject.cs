/*
 * Snapshots a ScriptableObject's instance fields and restores them for a new game. Init stores a
 * copy of each field value by name, and NewGame writes fresh copies back, so Init must run first.
 * Fields marked DontSetOriginallValue are left out of both steps. Restoring a field named
 * startingSpells also restarts the SpellbarManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;


public abstract class SavableObject : ScriptableObject
{
    [SerializeField, SaveField, DontSetOriginallValue] private string id = Guid.NewGuid().ToString();
    [DontSetOriginallValue] private Dictionary<string, object> originalFieldValues = new Dictionary<string, object>();
    [NonSerialized, DontSetOriginallValue] private List<FieldInfo> infos;

    public string ID { get { return id; } }

    /// <summary>
    /// Climbs the type chain up to ScriptableObject, because GetFields leaves out private fields
    /// declared on base types. A name found first on a derived type wins, so a same-named base
    /// field is skipped and each name is stored once.
    /// </summary>
    List<FieldInfo> FieldInfos(Type t)
    {
        List<FieldInfo> fieldInfos = new List<FieldInfo>();
        Type currentType = t;

        var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        while (currentType != typeof(ScriptableObject))
        {
            var fields = currentType.GetFields(flags);

            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];

                if (!field.IsDefined(typeof(DontSetOriginallValueAttribute), true))
                {
                    if (!fieldInfos.Any(f => f.Name == field.Name))
                        fieldInfos.Add(field);
                }
            }
            currentType = currentType.BaseType;
        }

        return fieldInfos;
    }

    /// <summary>
    /// Dictionary.Add throws on a name that is already stored, so this runs once per instance.
    /// </summary>
    public void Init()
    {
        if (infos == null)
            infos = FieldInfos(GetType());

        for (int i = 0; i < infos.Count; i++)
        {
            originalFieldValues.Add(infos[i].Name, CopyValue(infos[i].GetValue(this)));
        }
    }

    /// <summary>
    /// Copies one level deep. Strings, Unity objects and value types pass through unchanged, arrays
    /// are cloned, lists and dictionaries are rebuilt through a constructor that takes the
    /// original, and other objects are member-wise cloned.
    /// </summary>
    private static object CopyValue(object value)
    {
        if (value == null || value is string || value is UnityEngine.Object || value.GetType().IsValueType)
            return value;
        if (value is Array)
            return ((Array)value).Clone();
        if (value is System.Collections.IList || value is System.Collections.IDictionary)
            return Activator.CreateInstance(value.GetType(), value);
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(value, null);
    }

    public virtual void NewGame()
    {
        if (infos == null)
            infos = FieldInfos(GetType());

        for (int i = 0; i < infos.Count; i++)
        {
            // Throws KeyNotFoundException if Init has not run first. Reference-type values are put
            // back as a fresh shallow copy of the snapshot, so later changes to the array, list or
            // object itself do not reach the snapshot; the elements it holds are still shared.
            infos[i].SetValue(this, CopyValue(originalFieldValues[infos[i].Name]));

            // After startingSpells is restored, SpellbarManager re-registers its save handlers and
            // reloads from the active save.
            if(infos[i].Name == "startingSpells")
            {
                SpellbarManager.Instance.Creation();
            }
        }
    }
}
