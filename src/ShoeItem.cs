/*
 * Moves the left and right feet onto default or alternative anchors, chosen by the leg type name.
 */
using UnityEngine;
using Fabrik.Core;
using Fabrik.Core.Audio;

public class ShoeItem : ColorableSelection
{
	[SerializeField]
	private Transform m_LeftDefaultAnchor = null;
	[SerializeField]
	private Transform m_RightDefaultAnchor = null;
	[SerializeField]
	private Transform m_LeftAlternativeAnchor = null;
	[SerializeField]
	private Transform m_RightAlternativeAnchor = null;
	[SerializeField]
	private GameObject m_LeftFoot = null;
	[SerializeField]
	private GameObject m_RightFoot = null;

	public void SetFeetPosition(string legType)
	{
		if(m_LeftFoot != null)
		{
			// Only "Default_Legs" selects the default anchors; any other string, null included,
			// selects the alternatives, and the zeroed local position puts the foot on its anchor.
			m_LeftFoot.transform.parent = legType == "Default_Legs" ? m_LeftDefaultAnchor : m_LeftAlternativeAnchor;
			m_LeftFoot.transform.localPosition = Vector3.zero;
		}
		if(m_RightFoot != null)
		{
			m_RightFoot.transform.parent = legType == "Default_Legs" ? m_RightDefaultAnchor : m_RightAlternativeAnchor;
			m_RightFoot.transform.localPosition = Vector3.zero;
		}
	}
}
