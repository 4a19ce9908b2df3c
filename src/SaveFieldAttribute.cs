/*
 * Marks a field for the save loader and says how its record is read. It gives the collection
 * shape, and whether array sizes come from the file or from the fixed X and Y sizes here. It also
 * says whether the field holds a reference to another savable asset, stored by ID.
 */
using System;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public class SaveFieldAttribute : Attribute
{
    public Type DictionaryKey { get; private set; }

    /// <summary>
    /// Element counts used when a fixed-size array is loaded; Y matters only for 2D arrays.
    /// </summary>
    public int FixedArraySizeX { get; private set; }
    public int FixedArraySizeY { get; private set; }

    public Type DictionaryValue { get; private set; }

    public bool IsSavableObject { get; private set; }

    public CollectionMode CollectionMode { get; private set; }

    public bool IsArrayResizalbeOnRunTime { get; private set; }

    /// <summary>
    /// Every argument is optional, so a bare [SaveField] marks a single non-collection field with
    /// no sizes.
    /// </summary>
    public SaveFieldAttribute(CollectionMode collectionMode = CollectionMode.NoneCollection, bool isArrayResizalbeOnRunTime = false, int fixedArraySizeX = 0, int fixedArraySizeY = 0, bool isSavableObject = false, Type dictionaryKey = null, Type dictionaryValue = null)
    {
        CollectionMode = collectionMode;
        IsArrayResizalbeOnRunTime = isArrayResizalbeOnRunTime;
        FixedArraySizeX = fixedArraySizeX;
        FixedArraySizeY = fixedArraySizeY;
        IsSavableObject = isSavableObject;
        DictionaryKey = dictionaryKey;
        DictionaryValue = dictionaryValue;
    }
}
