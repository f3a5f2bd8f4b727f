/*
 * Color item that also exposes a brush texture, type and scale for reading. At start it applies
 * its stored color to its renderers and turns dragging off.
 */
using UnityEngine;

public class ColoringStepScrollDataItem : ColorScrollDataItem 
{
	// Brush fields.
	protected const float			DEFAULT_BRUSHSCALE			= 1f;
	
	[SerializeField] protected Texture2D 		m_BrushTexture;
	[SerializeField] protected ColoringCanvas.eBrushType		m_BrushType;
	[SerializeField] protected float m_BrushScale				= DEFAULT_BRUSHSCALE;
	
	public Texture2D BrushTexture 
	{
		get { return m_BrushTexture; }
	}

	public ColoringCanvas.eBrushType BrushType 
	{
		get { return m_BrushType; }
	}

	public float BrushScale 
	{
		get { return m_BrushScale; }
	}

	protected virtual void Start()
	{
		SetColor(m_Color);
		m_IsDraggable = false;
	}
}
