using System.Collections.Generic;

public static partial class Play
{
    /// <summary>The hub: the makeover of the standard character starts.</summary>
    public static void Hub()
    {
        StepManager.Instance.LoadGameFlow("Standard", new Dictionary<string, object> { { "CharacterType", RalvovikCharacter.eCharacterType.STANDARD } });
    }
}
