/*
 * Extends a colorable selection so that, after the base coloring, the materials of up to two
 * outline sprites are tinted with a separately stored outline color. The outline color is set
 * beforehand through the write-only OutlineColor property. SetColor then applies it to the main
 * outline and afterwards to the alternative outline. A material exposing _BaseColor gets a base, a
 * lighter highlight and a darker outline shade, while one exposing only _Color gets the plain
 * color.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BottomColorableItem class.
/// </summary>
public class BottomColorableItem : ColorableSelection
{
	#region MEMBERS:
    public BudgeSprite m_Outline = null;
    public BudgeSprite m_OutlineAlternative = null;

    /// <summary>
    /// Stays white until OutlineColor is assigned, for example by BottomSelectionStepComponent
    /// pushing its leg outline color.
    /// </summary>
    protected Color m_OutlineColor = Color.white;
    #endregion

    #region METHODS:
    public Color OutlineColor
    {
        set
        {
            m_OutlineColor = value;
        }
    }

    public override void SetColor(Color color, List<Renderer> colorables)
    {
        base.SetColor(color, colorables);
        // Skipped when no outline sprite is assigned or its renderer has no material; a material
        // with neither property is left untouched.
        if (m_Outline != null && m_Outline.renderer.material != null)
        {
            if (m_Outline.renderer.material.HasProperty("_BaseColor"))
            {
                m_Outline.renderer.material.SetColor("_BaseColor", m_OutlineColor);
                // Highlight and shadow are both derived from the one outline color at 0.3
                // strength, so a single value drives all three shader colors.
                m_Outline.renderer.material.SetColor("_HighlightColor", m_OutlineColor.Lighten(0.3f));
                m_Outline.renderer.material.SetColor("_OutlineColor", m_OutlineColor.Darken(0.3f));
            }
            else if (m_Outline.renderer.material.HasProperty("_Color"))
            {
                m_Outline.renderer.material.color = m_OutlineColor;
            }
        }
        SetColorAlternateLegs(color);
    }

    private void SetColorAlternateLegs(Color color)
    {
        if (m_OutlineAlternative != null && m_OutlineAlternative.renderer.material != null)
        {
            if (m_OutlineAlternative.renderer.material.HasProperty("_BaseColor"))
            {
                m_OutlineAlternative.renderer.material.SetColor("_BaseColor", m_OutlineColor);
                m_OutlineAlternative.renderer.material.SetColor("_HighlightColor", m_OutlineColor.Lighten(0.3f));
                m_OutlineAlternative.renderer.material.SetColor("_OutlineColor", m_OutlineColor.Darken(0.3f));
            }
            else if (m_OutlineAlternative.renderer.material.HasProperty("_Color"))
            {
                m_OutlineAlternative.renderer.material.color = m_OutlineColor;
            }
        }
    }
    #endregion
}
