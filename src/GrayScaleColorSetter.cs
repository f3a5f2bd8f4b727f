/*
 * Applies one main color to this object's renderer material, on Start and again on every MainColor
 * assignment.
 */
using UnityEngine;

public class GrayScaleColorSetter : MonoBehaviour 
{
	[SerializeField]
	protected Color m_MainColor = Color.white;

	public float m_Intensity = 0.3f;

	public Color MainColor
	{
		get
		{
			return m_MainColor;
		}
		set
		{
			m_MainColor = value;
			UpdateRendererColors();
		}
	}

	protected virtual void Start()
	{
		UpdateRendererColors();
	}

	public virtual void UpdateRendererColors()
	{
		Renderer rend = GetComponent<Renderer>();

		if(rend != null)
		{
			SetColor(rend, m_MainColor);
		}
	}

	public virtual void SetColor(Renderer rend, Color color)
	{
		if(rend != null && rend.material != null)
		{
			// Materials with _BaseColor get three colors (the base, plus the Lighten and Darken
			// results at m_Intensity for highlight and outline); otherwise only _Color is set, and
			// a material with neither is left unchanged.
			if(rend.material.HasProperty("_BaseColor"))
			{
				rend.material.SetColor("_BaseColor", color);
				rend.material.SetColor("_HighlightColor", color.Lighten(m_Intensity));
				rend.material.SetColor("_OutlineColor", color.Darken(m_Intensity));
			}
			else if(rend.material.HasProperty("_Color"))
			{
				rend.material.color = color;
			}
		}
	}
}
