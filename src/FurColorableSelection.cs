/*
 * On Start, colours its objects with the flow's FurColor customization.
 */
using UnityEngine;

public class FurColorableSelection : ColorableSelection 
{
	
	public virtual void Start () 
	{
        SetColor((Color)StepManager.Instance.GameFlow.FlowCustomizations["FurColor"], m_ColorableObjects);
	}

}
