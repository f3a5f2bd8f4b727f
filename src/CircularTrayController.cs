using UnityEngine;

public class CircularTrayController : TrayController 
{
	/// <summary>
	/// On a scroll selection, highlights the selected component's item and, for color items, passes
	/// the color to the tray listener.
	/// </summary>
	protected override void OnScrollSelectItem (ScrollDataItem dataItem)
	{
		base.OnScrollSelectItem (dataItem);
		m_TrayDataController.HighlightItem(m_TrayDataController.m_ScrollItemController.GetSelectedComponent().m_ItemId);
		
		if(dataItem is ColorScrollDataItem)
		{
			m_TrayListener.OnColorSelected(((ColorScrollDataItem)dataItem).Color);
		}
	}
}
