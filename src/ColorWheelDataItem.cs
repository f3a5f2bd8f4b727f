/*
 * Keeps a color for a wheel item and passes each new color to the GrayScaleColorSetter on the main
 * image.
 */
using UnityEngine;

public class ColorWheelDataItem : WheelDataItem 
{
	#region - Fields -

	protected Color m_ItemColor = Color.white;

	public Color ItemColor
	{
		get
		{
			return m_ItemColor; 
		}
		set
		{
			m_ItemColor = value;
			UpdateAssetColor();
		}
	}

	#endregion

	#region - Private Functions -

	/// <summary>
	/// Does nothing when there is no main image or the image has no setter.
	/// </summary>
	protected virtual void UpdateAssetColor()
	{
		if(m_MainImage != null)
		{
			GrayScaleColorSetter colorSetter = m_MainImage.GetComponent<GrayScaleColorSetter>();
	
			if(colorSetter != null)
			{
				colorSetter.MainColor = m_ItemColor;
			}
		}
	}
	#endregion
}
