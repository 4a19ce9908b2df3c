/// <summary>
/// A savable asset that sets its static Instance and subscribes to the SaveManager on creation.
/// </summary>
public interface ISetInstance
{
    void Creation();
}
