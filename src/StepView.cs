/// <summary>
/// Non-generic StepView fixed to the base Step and StepComponent types.
/// </summary>
public class StepView : StepView<Step, StepComponent> {}
