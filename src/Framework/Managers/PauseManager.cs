/// <summary>Whether the game is paused; the game's timed behaviours hold still while it is.</summary>
public class PauseManager : MonoSingleton<PauseManager>
{
    public bool IsPaused { get; set; }
}
