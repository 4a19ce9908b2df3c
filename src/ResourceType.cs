/// <summary>
/// Resource kinds whose values 761 and 762 equal TextMarker.ResourceMana and ResourceHealth.
/// </summary>
public enum ResourceType
    {
        None = 0,
        Mana = 761,
        Health = 762
    }
