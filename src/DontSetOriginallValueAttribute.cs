/// <summary>
/// Empty marker attribute; without AttributeUsage it may be placed on any target.
/// </summary>
public class DontSetOriginallValueAttribute : System.Attribute
{
}
