/// <summary>
/// A weapon's fire modes. none leaves the slot empty, so SwitchMode does nothing without a second mode.
/// </summary>
public enum fireMode
{
    none,
    semi,
    auto,
    burst,
    launcher
}
