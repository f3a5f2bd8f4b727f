using UnityEngine;

/// <summary>
/// Non-generic view for plain transition steps with base step components.
/// </summary>
public class TransitionStepView : TransitionStepView<TransitionStep,StepComponent> 
{

}
