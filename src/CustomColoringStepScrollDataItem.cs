/*
 * For glitter brushes, resets the first renderer's highlight color to white.
 */
using UnityEngine;

public class CustomColoringStepScrollDataItem : ColoringStepScrollDataItem 
{
	protected override void Start ()
	{
		// The base Start must run first, because its SetColor writes a lightened highlight that
		// this step then overwrites.
		base.Start ();

		SetBeadHighlight();
	}

	void SetBeadHighlight()
	{
		if(m_ColorableObjects != null && m_ColorableObjects.Count > 0)
		{
			Renderer ColorableRenderer = m_ColorableObjects[0];
			
			if(m_BrushType == ColoringCanvas.eBrushType.GLITTER && ColorableRenderer != null && ColorableRenderer.material != null && ColorableRenderer.material.HasProperty("_HighlightColor"))
			{
				ColorableRenderer.material.SetColor("_HighlightColor",Color.white);
			}
		}
	}
}
