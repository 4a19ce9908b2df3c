/// <summary>
/// Season codes 0 to 5; TextMarker's Spring to Blood are 685 plus these.
/// </summary>
public enum Season
    {
        None = 0,
        Spring = 1,
        Summer = 2,
        Fall = 3,
        Winter = 4,
        Blood = 5
    }
