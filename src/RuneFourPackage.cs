/// <summary>
/// Argument of the four-stack rune specials. Nothing reads from it yet.
/// </summary>
public class RuneFourPackage
{
}
