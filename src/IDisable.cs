/// <summary>
/// Something FadeOut calls when its fade has ended.
/// </summary>
public interface IDisable
{
    void Disable();
}
