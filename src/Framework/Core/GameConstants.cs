/// <summary>The game's fixed settings.</summary>
public static class GameConstants
{
    /// <summary>Rating and writing to the maker go through the age gate first.</summary>
    public const bool AGE_GATE_ENABLED = true;
}
