public static partial class Scene
{
    /// <summary>A fresh player holding everything the game's scenes and prefabs hold.</summary>
    public static void Game()
    {
        Boot();
        Hub();
        Flow();
        Trays();
        Character();
        Selection();
        NecklaceItems();
        NecklaceSteps();
        Menus();
        Gallery();
        Payoff();
        ColoringSteps();
    }
}
