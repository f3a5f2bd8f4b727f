using System.Collections.Generic;
using UnityEngine;

public static partial class Play
{
    /// <summary>Dress or shoes: a tap puts the first on, the second is dragged onto the part, the wheel turns a colour on; then Next.</summary>
    public static void SelectionStepView(SelectionStepView view)
    {
        string type = StepManager.Instance.GetCurrentStep().ComponentType;
        Player.Wait(0.5f);
        Player.Tap(Tile(view, type + "_01"));
        Player.Wait(0.5f);
        DragOnto(Tile(view, type + "_02"), Parts<StepComponent>(type)[0]);
        WheelController wheel = view.GetComponentInChildren<WheelController>();
        if (wheel != null)
            Spin(wheel);
        Next(view);
    }

    /// <summary>A mermaid tail tapped on, and the tail wheel turned.</summary>
    public static void BottomSelectionStepView(BottomSelectionStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "MermaidTail"));
        Spin(view.GetComponentInChildren<WheelController>());
        Next(view);
    }

    /// <summary>Two gems tapped on through the selection effect, a third dragged onto the last anchor.</summary>
    public static void GemSelectionStepView(GemSelectionStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "Gem_Ruby"));
        Player.Wait(1f);
        Player.Tap(Tile(view, "Gem_Emerald"));
        Player.Wait(1f);
        DragOnto(Tile(view, "Gem_Ruby"), Parts<StepComponent>("Tiara")[2]);
        Player.Wait(1f);
        Next(view);
    }

    /// <summary>The wings step's popup: the locked cape is tried (the store answers unpaid), then wings.</summary>
    public static void MultipleChoicePopup(MultipleChoicePopup popup)
    {
        Player.Tap(popup.transform.Find("Cape"));
        Player.Tap(popup.transform.Find("Wings"));
    }

    /// <summary>The locked cape tile is tried, then the wings are put on.</summary>
    public static void WingsSelectionStepView(WingsSelectionStepView view)
    {
        Player.Wait(0.5f);
        Player.Tap(Tile(view, "SuperheroCape_01"));
        Player.Tap(Tile(view, "Wings_01"));
        Next(view);
    }

    /// <summary>The wings open; the step goes on by itself after its wait.</summary>
    public static void WingsPayoffView(WingsPayoffView view)
    {
        Host.RunUntil(() => view == null, 300);
    }

    /// <summary>The parts of this type on a step object (the Princess unless named), as T.</summary>
    public static List<T> Parts<T>(string type, string character = "Princess") where T : StepComponent
    {
        return ((CharacterBase)StepManager.Instance.LoadPersistentObject(character)).CharacterParts[type].ConvertAll(p => (T)p);
    }

    /// <summary>Drags a tile out of its list sideways, then onto the part (or a point of it).</summary>
    public static void DragOnto(Component tile, Component part)
    {
        Vector3 from = tile.transform.position;
        Vector3 to = part.transform.position;
        Player.Drag(from, new Vector3(to.x, from.y, from.z), to);
    }

    /// <summary>Turns the wheel by a quarter of a turn.</summary>
    public static void Spin(WheelController wheel)
    {
        Vector3 pivot = wheel.m_PivotController.transform.position;
        Player.Drag(pivot + new Vector3(150f, 10f, 0f), pivot + new Vector3(10f, 150f, 0f));
        Player.Wait(1f);
    }
}
