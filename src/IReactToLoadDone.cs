/// <summary>
/// Called after an old save file has been read into the savable assets.
/// </summary>
public interface IReactToLoadDone
{
    void LoadGameDone();
}
