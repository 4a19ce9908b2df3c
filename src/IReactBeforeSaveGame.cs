/// <summary>
/// A savable asset that reacts before the game is saved.
/// </summary>
public interface IReactBeforeSaveGame
{
    void BeforeSaveGame();
}
