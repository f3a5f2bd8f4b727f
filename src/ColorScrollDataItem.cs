/*
 * Scroll item that carries a color, applies it to a list of renderers and releases that list on
 * destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorScrollDataItem : DraggableScrollDataItem 
{
	[SerializeField] protected Color m_Color = Color.white;
	public List<Renderer> m_ColorableObjects = new List<Renderer>();

	public Color Color
	{
		get { return m_Color; }
	}

	protected virtual void OnDestroy()
	{
		if(m_ColorableObjects != null)
		{
			m_ColorableObjects.Clear();
			m_ColorableObjects = null;
		}
	}

	/// <summary>
	/// Materials with _BaseColor also get a highlight 0.3 lighter and an outline 0.3 darker, and
	/// materials with only _Color get the color alone. With affectAlpha false each renderer keeps
	/// its current alpha, yet m_Color still stores the passed color with its own alpha.
	/// </summary>
	public virtual void SetColor(Color color, bool affectAlpha = true)
	{
		//change the item color
		foreach(Renderer rend in m_ColorableObjects)
		{
			if(rend != null && rend.material != null)
			{
				Color newColor = new Color(color.r, color.g, color.b, affectAlpha ? color.a : rend.material.color.a);
				if(rend.material.HasProperty("_BaseColor"))
				{
					rend.material.SetColor("_BaseColor", newColor);
					rend.material.SetColor("_HighlightColor",ColorExtensions.Lighten(newColor,0.3f));
					rend.material.SetColor("_OutlineColor",ColorExtensions.Darken(newColor,0.3f));
				}
				else if(rend.material.HasProperty("_Color"))
				{
					rend.material.color = newColor;
				}
			}
		}

		m_Color = color;
	}
}
