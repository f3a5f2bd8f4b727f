/// <summary>
/// Holds the place of ColoringStepComponent.cs (the colouring area), which RalvovikCharacter names,
/// until that file is in the build: delete this one then.
/// </summary>
public class ColoringStepComponent : StepComponent
{
}
