using System;
using System.Security;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class that contains all info relative to a Tray.
/// </summary>
public class TrayData
{
	#region Constants
	/// <summary>
	/// Prefab used when the XML gives no prefab attribute.
	/// </summary>
	protected const string DEFAULT_TRAY_PREFAB = "DefaultTray";
	protected const string TRAY_NAME_ATTRIBUTE = "trayName";
	protected const string TRAY_DRAGGABLE_ATTRIBUTE = "trayDraggable";
	protected const string TRAY_DEFAULT_SELECTION_ATTRIBUTE = "trayDefaultSelectionName";
	public const string TAB_PREFAB_PATH = "Tray/ButtonGroup/";
	protected const string TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE = "AutoScrollOnOpened";
	protected const string PREFAB_PATH_ATTRIBUTE_TAG = "prefab";
	protected const string TABS_PREFAB_ATTRIBUTE_TAG = "tabsPrefab";
	protected const string ELEMENT_SCROLLDATA = "ScrollData";
	#endregion
	
	#region Protected Members
	/// <summary>
	/// Stays false unless the XML sets it.
	/// </summary>
	protected bool m_AutoScrollOnOpened;
	
	protected string m_TrayPrefabPath = DEFAULT_TRAY_PREFAB;
	
	protected string m_TrayTabsPrefabPath = string.Empty;
	
	/// <summary>
	/// Keyed by StepScrollData.ID and sorted by that string, so tab order follows ID order, not XML
	/// order: IDs "10" and "2" come out as "10" then "2".
	/// </summary>
	protected SortedDictionary<string, StepScrollData> m_ScrollDatas = new SortedDictionary<string, StepScrollData>();
	
	protected string m_TrayName = string.Empty;

	protected string m_TrayDefaultSelection = string.Empty;

	/// <summary>
	/// Trays can be dragged unless the XML says otherwise.
	/// </summary>
	protected bool m_TrayDraggable = true;
	#endregion
	
	#region Properties
	/// <summary>
	/// Gets the name of the tray prefab.
	/// </summary>
	/// <value>The name of the tray prefab.</value>
	public string TrayPrefabName
	{
		get
		{
			return m_TrayPrefabPath;
		}
	}
	
	/// <summary>
	/// Gets the StepScrollData of all the steps contained in the tray.
	/// </summary>
	/// <value>The StepScrollData.</value>
	public SortedDictionary<string, StepScrollData> ScrollDatas
	{
		get
		{
			return m_ScrollDatas;
		}
	}
	
	/// <summary>
	/// Gets the tray tabs prefab.
	/// </summary>
	/// <value>The tray tabs prefab.</value>
	public string TrayTabsPrefabName
	{
		get
		{
			return m_TrayTabsPrefabPath;
		}
	}
	
	/// <summary>
	/// Gets the name of the tray.
	/// </summary>
	/// <value>The name of the tray.</value>
	public string TrayName
	{
		get
		{
			return m_TrayName;
		}
	}

	/// <summary>
	/// Gets the tray default selection.
	/// </summary>
	/// <value>The tray default selection.</value>
	public string TrayDefaultSelection
	{
		get
		{
			return m_TrayDefaultSelection;
		}
	}
	/// <summary>
	/// Gets a value indicating whether this <see cref="TrayData"/> is draggable.
	/// </summary>
	/// <value><c>true</c> if draggable; otherwise, <c>false</c>.</value>
	public bool TrayDraggable
	{
		get
		{
			return m_TrayDraggable;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="TrayData"/> should autoscroll when tray opens.
	/// </summary>
	/// <value><c>true</c> if auto scroll is active; otherwise, <c>false</c>.</value>
	public bool AutoScrollOnOpened
	{
		get
		{
			return m_AutoScrollOnOpened;
		}
	}
	#endregion
	
	#region Initializer / Creator
	/// <summary>
	/// Initializes a new instance of the <see cref="TrayData"/> class.
	/// </summary>
	/// <param name="trayElement">Tray element.</param>
	public TrayData(SecurityElement trayElement)
	{
		LoadTrayData(trayElement);
	}
	
	/// <summary>
	/// Loads the tray data.
	/// </summary>
	/// <param name="trayElement">Tray element.</param>
	protected virtual void LoadTrayData(SecurityElement trayElement)
	{
		if (trayElement != null && trayElement.Attributes != null)
		{
			if (trayElement.Attributes.ContainsKey(PREFAB_PATH_ATTRIBUTE_TAG))
			{
				m_TrayPrefabPath = trayElement.Attribute(PREFAB_PATH_ATTRIBUTE_TAG);
			}
			
			if (trayElement.Attributes.ContainsKey(TABS_PREFAB_ATTRIBUTE_TAG))
			{
				m_TrayTabsPrefabPath = trayElement.Attribute(TABS_PREFAB_ATTRIBUTE_TAG);
			}
			
			if (trayElement.Attributes.ContainsKey(TRAY_NAME_ATTRIBUTE))
			{
				m_TrayName = trayElement.Attribute(TRAY_NAME_ATTRIBUTE);
			}

			if (trayElement.Attributes.ContainsKey(TRAY_DEFAULT_SELECTION_ATTRIBUTE))
			{
				m_TrayDefaultSelection = trayElement.Attribute(TRAY_DEFAULT_SELECTION_ATTRIBUTE);
			}
			
			if (trayElement.Attributes.ContainsKey(TRAY_DRAGGABLE_ATTRIBUTE))
			{
				// bool.Parse accepts only "true" or "false", ignoring case; any other value throws
				// and stops the tray from loading.
				m_TrayDraggable = bool.Parse(trayElement.Attribute(TRAY_DRAGGABLE_ATTRIBUTE));
			}
			
			if (trayElement.Attributes.ContainsKey(TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE))
			{
				m_AutoScrollOnOpened = bool.Parse(trayElement.Attribute(TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE));
			}
		}
		
		// Unlike the attribute block above, this runs even when trayElement is null and will throw
		// in that case.
		ArrayList scrollDatasElements = trayElement.GetElementsByTagName(ELEMENT_SCROLLDATA);
		if (scrollDatasElements != null)
		{
			foreach (SecurityElement scrollDataElement in scrollDatasElements)
			{
				LoadScrollData(scrollDataElement);
			}
		}
	}
	
	/// <summary>
	/// Loads the scroll data of the step.
	/// </summary>
	/// <param name="scrollDataElement">Scroll data element.</param>
	protected virtual void LoadScrollData(SecurityElement scrollDataElement)
	{
		if (scrollDataElement != null)
		{
			StepScrollData scrollData = new StepScrollData(scrollDataElement);
			
			// Dictionary.Add throws on a duplicate ID, so two ScrollData elements with the same ID
			// stop the load.
			m_ScrollDatas.Add(scrollData.ID, scrollData);
		}
	}
	#endregion
}
