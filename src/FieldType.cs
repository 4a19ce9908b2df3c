/// <summary>
/// The kind of value a FieldCreator holds. Only Int is used.
/// </summary>
public enum FieldType
{
    Int
}
