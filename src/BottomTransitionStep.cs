/*
 * Splits a transition step's zooms into two sets, one read from the mermaid-tail child of the
 * Zooms element and one from the shoes child, so a view can choose a set at run time. Each set is
 * parsed by the base loader into the shared m_Zooms and then copied out.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security;

public class BottomTransitionStep : TransitionStep
{
	protected const string MERMAID_TAIL_ZOOMS = "ZoomsMermaidTail";
	protected const string SHOES_ZOOMS = "ZoomsShoes";

	protected Dictionary<eZoomTypes, sZoom> m_MermaidZooms = new Dictionary<eZoomTypes, sZoom>();
	protected Dictionary<eZoomTypes, sZoom> m_ShoesZooms = new Dictionary<eZoomTypes, sZoom>();

	public Dictionary<eZoomTypes, sZoom> MermaidZooms
	{
		get { return m_MermaidZooms; }
	}

	public Dictionary<eZoomTypes, sZoom> ShoesZooms
	{
		get { return m_ShoesZooms; }
	}
	
	public BottomTransitionStep(SecurityElement child) : base(child)
	{}
	
	protected override void LoadZooms (SecurityElement zoomsElement)
	{ 
		// A missing child passes null, which the base loader treats as no zooms, leaving that set
		// empty.
		base.LoadZooms(zoomsElement.SearchForChildByTag(MERMAID_TAIL_ZOOMS));
		foreach(var kvp in m_Zooms)
		{
			m_MermaidZooms.Add(kvp.Key,kvp.Value);
		}
		
		// Clearing between loads keeps mermaid entries out of the shoes set; the shoes entries
		// stay in m_Zooms afterwards.
		m_Zooms.Clear();
		base.LoadZooms(zoomsElement.SearchForChildByTag(SHOES_ZOOMS));
		foreach(var kvp in m_Zooms)
		{
			m_ShoesZooms.Add(kvp.Key,kvp.Value);
		}
	}
}
