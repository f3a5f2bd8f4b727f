/// <summary>The step panel's names of the makeup parts, as the flow's componentType writes them.</summary>
public class StepPanel
{
    public enum MAKEUP_ELEMENT
    {
        Face,
        HairColoring,
        WingsColoring,
        BottomColoring,
        HoofColoring,
        Horn
    }
}
