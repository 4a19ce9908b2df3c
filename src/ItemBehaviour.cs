/// <summary>
/// What an item entry is: picked up or broken.
/// </summary>
public enum ItemBehaviour
{
    PickUp,
    Breakable
}
