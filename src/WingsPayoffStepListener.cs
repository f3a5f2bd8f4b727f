/// <summary>
/// Listener for the WingsPayoffStepView
/// </summary>
public class WingsPayoffStepListener : StepListener {
}
