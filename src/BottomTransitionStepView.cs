/*
 * Before the base opening sequence runs, fills the step's active zooms with the mermaid-tail set
 * when the chosen bottoms include MermaidTail, and with the shoes set otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class BottomTransitionStepView : TransitionStepView<BottomTransitionStep,StepComponent>
{
	protected override void StartOpeningSequence()
	{
		if(m_Step.StepParameters.ContainsKey("Bottom"))
		{
			// The parameter must hold a List<string>; any other type makes the cast throw.
			List<string> outfits = (List<string>)m_Step.StepParameters["Bottom"];
			
			if(outfits.Contains("MermaidTail"))
			{
				m_Step.Zooms.Clear();
				foreach(var kvp in m_Step.MermaidZooms)
				{
					m_Step.Zooms.Add(kvp.Key,kvp.Value);
				}	
			}
			else
			{
				m_Step.Zooms.Clear();
				foreach(var kvp in m_Step.ShoesZooms)
				{
					m_Step.Zooms.Add(kvp.Key,kvp.Value);
				}
			}
		}
		
		base.StartOpeningSequence();
	}
}
