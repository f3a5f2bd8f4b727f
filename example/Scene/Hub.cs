using UnityEngine;

public static partial class Scene
{
    /// <summary>The character-selection hub, the screen the makeover starts from and comes back to.</summary>
    public static void Hub()
    {
        Prefab("Views/CharacterSelection", () => new GameObject("CharacterSelection", typeof(View)));
    }
}
