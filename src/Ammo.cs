/// <summary>
/// Magazines counts whole spare magazines; Bullets counts loose spare rounds.
/// </summary>
public enum Ammo
{
    Magazines,
    Bullets
}
