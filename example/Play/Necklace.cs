using UnityEngine;

public static partial class Play
{
    /// <summary>The hair: the braider from the tray, then the hair rubbed until the braids load.</summary>
    public static void HairCustomizationStepView(HairCustomizationStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "Braider"));
        Vector3 hair = view.GetComponentInChildren<TouchableObject>().transform.position;
        Player.Drag(70, hair, hair + new Vector3(60f, 0f));
        Next(view);
    }

    /// <summary>The necklace: two beads tapped on, a third dragged from the tray onto the chain.</summary>
    public static void NecklaceStepView(NecklaceStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "Bead_Red"));
        Player.Tap(Tile(view, "Bead_Blue"));
        Player.Wait(1f);
        Player.Drag(Tile(view, "Bead_Red").transform.position, new Vector3(40f, -10f));
        Player.Wait(1f);
        Next(view);
    }

    /// <summary>The stickers: one tapped onto the stage, one dropped on the Princess.</summary>
    public static void StickerStepView(StickerStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "Sticker_Star"));
        Player.Drag(Tile(view, "Sticker_Heart").transform.position, new Vector3(-100f, 200f));
        Next(view);
    }
}
