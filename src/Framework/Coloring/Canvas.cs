/// <summary>What a TouchableCanvas brush does to the texels it covers.</summary>
public static class Canvas
{
    /// <summary>DETERMINE and BLEND lay the brush colour over the paint; ERASE lowers its alpha.</summary>
    public enum eBrushMode
    {
        DETERMINE,
        BLEND,
        ERASE
    }
}
