using UnityEngine;

/// <summary>
/// A step component with a colour: setting it, or a colour change, tints every ColorableSelection
/// below the component.
/// </summary>
public class TintingStepComponent : StepComponent
{
    protected Color m_SelectedColor = Color.white;

    public Color SelectedColor
    {
        get { return m_SelectedColor; }
        set { OnColorChanged(value); }
    }

    public override void OnColorChanged(Color color)
    {
        base.OnColorChanged(color);
        m_SelectedColor = color;

        foreach (ColorableSelection colorable in GetComponentsInChildren<ColorableSelection>(true))
            colorable.SetColor(color);
    }
}
