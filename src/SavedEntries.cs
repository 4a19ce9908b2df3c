/*
 * Defines the small records a save keeps for each item and each boss. Fields are marked for Unity
 * serialization and for the SaveField attribute. Each record can copy itself.
 */
using System;
using UnityEngine;

#region Saved entries

/// <summary>
/// Stored in SavedData's item list, so its SerializeField fields go into the save JSON.
/// </summary>
[Serializable]
[SaveClass]
public class ItemEntry
{
    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal bool Value;
    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal string Scene;

    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal string Item;

    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal ItemBehaviour Behaviour;

    /// <summary>
    /// MemberwiseClone gives a shallow copy, so the new entry can be changed without touching the
    /// stored one. The copied strings are immutable, so sharing them is harmless.
    /// </summary>
    public ItemEntry Clone()
    {
        return (ItemEntry)MemberwiseClone();
    }
}

/// <summary>
/// Stored in SavedData's boss list; Set and Dead are saved together with the boss name.
/// </summary>
[Serializable]
[SaveClass]
public class BossEntry
{
    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal bool Set;
    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal bool Dead;

    [SerializeField] [SaveField(CollectionMode.NoneCollection, false, 0, 0, false, null, null)] internal string BossName;

    /// <summary>
    /// A shallow copy again; all three fields are bools or a string, so the copy does not depend on
    /// the original.
    /// </summary>
    public BossEntry Clone()
    {
        return (BossEntry)MemberwiseClone();
    }
}
#endregion
