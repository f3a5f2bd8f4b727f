using UnityEngine;

/// <summary>Lighter and darker shades of a colour, its alpha kept.</summary>
public static class ColorExtensions
{
    /// <summary>Moves each channel the amount towards white: 0.3 on 0.5 gives 0.65.</summary>
    public static Color Lighten(this Color color, float amount)
    {
        return new Color(color.r + (1f - color.r) * amount, color.g + (1f - color.g) * amount, color.b + (1f - color.b) * amount, color.a);
    }

    /// <summary>Moves each channel the amount towards black: 0.3 on 0.5 gives 0.35.</summary>
    public static Color Darken(this Color color, float amount = 0.3f)
    {
        return new Color(color.r * (1f - amount), color.g * (1f - amount), color.b * (1f - amount), color.a);
    }
}
