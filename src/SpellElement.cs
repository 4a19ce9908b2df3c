/// <summary>
/// Element codes 701 to 706 equal TextMarker FireElement to LightElement; None is 0.
/// </summary>
public enum SpellElement
    {
        None = 0,
        Fire = 701,
        Earth = 702,
        Frost = 703,
        Arcane = 704,
        Blood = 705,
        Light = 706
    }
