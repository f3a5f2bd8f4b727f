/// <summary>The names of the minigame flows under Resources/XML/InGameFlow/.</summary>
public static class MinigameFlowNames
{
    public const string UNICORN = "Unicorn";
}
