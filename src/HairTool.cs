/*
 * Animates a hair tool cursor: Start plays Begin frozen at speed 0, and StartToolAnimation runs
 * Begin then Idle and plays a sound named after the tool type. StopToolAnimation plays End.
 */
using UnityEngine;

public class HairTool : MonoBehaviour
{    
	public delegate void OnEndAnimationDone();

	public enum eToolType
	{
		STRAIGHTENER,
		CURLER,
		BRAIDER,
	}
	
	private const string HAIRTOOL_SFX_PATH = "Ralvovik_InGame_SFX_";

	public Animation m_HairToolAnimation;
	public OnEndAnimationDone m_OnDone;
	
	public HairCustomizationComponent.eHairType m_HairType = HairCustomizationComponent.eHairType.CURLY;
	public eToolType m_ToolType = eToolType.CURLER;
	
	protected bool m_EndAnimationPlaying = false;
	
	private void Start()
	{
		m_HairToolAnimation.Play("Begin");
		m_HairToolAnimation["Begin"].speed = 0.0f;        
	}

	private void Update()
	{
		// Fires m_OnDone on the first frame after End stops playing, using the flag set on the
		// previous frame.
		if (m_EndAnimationPlaying && !m_HairToolAnimation.IsPlaying("End") && m_OnDone != null)
		{
			m_OnDone();
		}

		if (m_HairToolAnimation.IsPlaying("End"))
		{
			m_EndAnimationPlaying = true;
		}
		else
		{
			m_EndAnimationPlaying = false;
		}
	}

	public void StartToolAnimation()
	{
		m_HairToolAnimation["Begin"].speed = 1f;
		m_HairToolAnimation.Play("Begin");
		m_HairToolAnimation.PlayQueued("Idle");

		AudioManager.Instance.PlaySFX(HAIRTOOL_SFX_PATH + GameEnums.EnumToAssetName(m_ToolType.ToString()));
	}

	public void StopToolAnimation()
	{
		m_HairToolAnimation.Play("End");        
	}
}
