/*
 * Loads a transition step's timing and zoom settings from its XML element. These are an optional
 * waiting time, opening and closing flash times, and a Zooms child whose Zoom entries become sZoom
 * values keyed by zoom type. The zoom dictionary is shared storage: subclasses refill it, and
 * views read and replace it when they play the zoom-out and zoom-in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.Security;
using System.Globalization;

public class TransitionStep : Step 
{
	protected const string ZOOMS_TAG = "Zooms";
	protected const string ZOOM_TAG = "Zoom";
	protected const string ZOOM_TYPE_ATTRIBUTE = "zoomType" ;
	protected const string ZOOM_START_COMPONENT_ATTRIBUTE = "zoomStartElement";
	protected const string ZOOM_END_COMPONENT_ATTRIBUTE = "zoomEndElement";
	protected const string SCALE_TO_ATTRIBUTE = "scaleTo";
	protected const string SCALE_TIME_ATTRIBUTE = "scaleTime";
	protected const string SCALE_TARGET_ATTRIBUTE = "target";
	protected const string WAITING_TIME_ATTRIBUTE = "waitingTime";
	protected const string OPENING_FLASH_TIME_ATTRIBUTE = "openingFlashTime";
	protected const string CLOSING_FLASH_TIME_ATTRIBUTE = "closingFlashTime";
	/// <summary>
	/// Used when the element has no waitingTime attribute; the flash times default to zero instead.
	/// </summary>
	protected const float DEFAULT_WAITING_TIME = 2f;
	
	/// <summary>
	/// One zoom: the element zoomed from, the element faded to, the scale it ends at, how long it
	/// takes, and the target tag looked up inside the start element.
	/// </summary>
	public struct sZoom
	{
		public eZoomTypes m_ZoomType;
		public string m_ZoomStartElement;
		public string m_ZoomEndElement;
		public float m_ScaleTo;
		public float m_ScaleTime;
		public string m_Target;
		
		public sZoom(eZoomTypes zoomType, string startElement, string endElement, float endScale, float scaleTime, string target)
		{
			m_ZoomStartElement = startElement;
			m_ZoomEndElement = endElement;
			m_ScaleTo = endScale;
			m_ScaleTime = scaleTime;
			m_ZoomType = zoomType;
			m_Target = target;
		}
	}

	public enum eZoomTypes
	{
		ZOOM_IN = 0 ,
		ZOOM_OUT ,
	}
	
	/// <summary>
	/// Holds at most one zoom per type, because entries are added by key.
	/// </summary>
	protected Dictionary<eZoomTypes, sZoom> m_Zooms = new Dictionary<eZoomTypes, sZoom>();
	
	protected float m_WaitingTime = DEFAULT_WAITING_TIME;
	protected float m_OpeningFlashTime;
	protected float m_ClosingFlashTime;
	
	protected bool m_ShowAchievementRequirement;
	
	public Dictionary<eZoomTypes, sZoom> Zooms 
	{ 
		get { return m_Zooms; }
		// The setter replaces the whole dictionary rather than its contents.
		set { m_Zooms = value; }
	}
	
	public float WaitingTime
	{
		get { return m_WaitingTime; }
	}
	
	public float OpeningFlashTime
	{
		get { return m_OpeningFlashTime; }
	}
	
	public float ClosingFlashTime
	{
		get { return m_ClosingFlashTime; }
	}
	
	public bool ShowAchievementRequirement
	{
		get
		{
			return m_ShowAchievementRequirement;
		}
		set
		{
			m_ShowAchievementRequirement = value;
		}
	}
	
	public TransitionStep() : base()
	{}
	
	public TransitionStep(SecurityElement child) : base(child)
	{}
	
	public override bool ShowPausePanel ()
	{
		return false;
	}
	
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		
		// Without attributes, every time keeps its default: 2 seconds of waiting and no flashes.
		if(child.Attributes != null)
		{
			if(child.Attributes.ContainsKey(WAITING_TIME_ATTRIBUTE))
			{
				// Times are read with the invariant culture, so the XML's decimal point reads the
				// same whatever the device's culture.
				m_WaitingTime = float.Parse(child.Attribute(WAITING_TIME_ATTRIBUTE), CultureInfo.InvariantCulture);
			}
			if(child.Attributes.ContainsKey(OPENING_FLASH_TIME_ATTRIBUTE))
			{
				m_OpeningFlashTime = float.Parse(child.Attribute(OPENING_FLASH_TIME_ATTRIBUTE), CultureInfo.InvariantCulture);
			}
			if(child.Attributes.ContainsKey(CLOSING_FLASH_TIME_ATTRIBUTE))
			{
				m_ClosingFlashTime = float.Parse(child.Attribute(CLOSING_FLASH_TIME_ATTRIBUTE), CultureInfo.InvariantCulture);
			}
		}
		
		// Runs after the times are read. A missing Zooms child gives null, which LoadZooms treats
		// as no zooms, and an override can split the child into several sets.
		LoadZooms(child.SearchForChildByTag(ZOOMS_TAG));
	}
	
	protected virtual void LoadZooms(SecurityElement zoomsElement)
	{
		if(zoomsElement != null)
		{
			ArrayList zooms = zoomsElement.GetElementsByTagName(ZOOM_TAG);
			if(zooms != null)
			{
				foreach(SecurityElement zoomElement in zooms)
				{
					// Defaults for missing attributes: a Zoom with no zoomType is a ZOOM_OUT,
					// scale and time are 0, and the element names are empty.
					eZoomTypes zoomType = eZoomTypes.ZOOM_OUT;
					string startElement = string.Empty;
					string endElement = string.Empty;
					float endScale = 0;
					float scaleTime = 0;
					string target = string.Empty;
					
					if(zoomElement.Attributes.ContainsKey(ZOOM_TYPE_ATTRIBUTE))
					{
						// The attribute is mapped by GameEnums.AssetNameToEnum and then parsed by
						// name; a value that matches no eZoomTypes member makes Enum.Parse throw.
						zoomType = (eZoomTypes)System.Enum.Parse(typeof(eZoomTypes), GameEnums.AssetNameToEnum(zoomElement.Attribute(ZOOM_TYPE_ATTRIBUTE)));
					}
					if(zoomElement.Attributes.ContainsKey(ZOOM_START_COMPONENT_ATTRIBUTE))
					{
						startElement = zoomElement.Attribute(ZOOM_START_COMPONENT_ATTRIBUTE);
					}

					if(zoomElement.Attributes.ContainsKey(ZOOM_END_COMPONENT_ATTRIBUTE))
					{
						endElement = zoomElement.Attribute(ZOOM_END_COMPONENT_ATTRIBUTE);
					}
					
					if(zoomElement.Attributes.ContainsKey(SCALE_TO_ATTRIBUTE))
					{
						endScale = float.Parse(zoomElement.Attribute(SCALE_TO_ATTRIBUTE), CultureInfo.InvariantCulture);
					}
					
					if(zoomElement.Attributes.ContainsKey(SCALE_TIME_ATTRIBUTE))
					{
						scaleTime = float.Parse(zoomElement.Attribute(SCALE_TIME_ATTRIBUTE), CultureInfo.InvariantCulture);
					}
					
					if(zoomElement.Attributes.ContainsKey(SCALE_TARGET_ATTRIBUTE))
					{
						target = zoomElement.Attribute(SCALE_TARGET_ATTRIBUTE);
					}
					
					sZoom zoom = new sZoom(zoomType,startElement,endElement,endScale,scaleTime,target);
					// Two Zoom entries of the same type make Dictionary.Add throw, so each type
					// may appear only once per Zooms element.
					m_Zooms.Add(zoom.m_ZoomType,zoom);
				}
			}
		}
	}
}
