/// <summary>
/// Marks a singleton made by one of the singleton bases.
/// </summary>
public interface ISingleton
{
}
