/*
 * Receives events raised by a StepView; the base handler ignores them all.
 */
using UnityEngine;

public class StepListener : ViewComponent 
{
    public virtual void OnStepEvent<T,U>( StepView<T,U> stepView, T step, string eventName, object parameter = null ) where T:Step where U:StepComponent{}
}
