/// <summary>
/// Three stages, implicitly 0 to 2, with Spawning as the zero default.
/// </summary>
public enum Stage
    {
        Spawning,
        Waiting,
        JustSpawned
    }
