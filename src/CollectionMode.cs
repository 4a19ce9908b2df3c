/// <summary>
/// How a SaveField is stored. NoneCollection (0) is the default: a single value.
/// </summary>
public enum CollectionMode
{
    NoneCollection,
    Array,
    Array2D
}
