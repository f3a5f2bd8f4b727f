/*
 * Drives a wing accessory: named open and close animations with their sounds, and a 0.75 second
 * transition that slides both wings from half a wing width apart to the centre while the right
 * wing's horizontal scale sweeps through. A Timer ticked from Update calls SuperposeWingsOverTime
 * during the transition and SuperposeWingsImmediately at its end, which snaps both wings to the
 * centre at normal scale.
 */
using UnityEngine;
using LandanoStudios.Collections;
using Fabrik.Core;
using Fabrik.Core.Audio;

public class WingsItem : ColorableSelection
{
	public const float WING_TRANSITION_IN_SECONDS = 0.75f;

	private const string WING_FOLDING_SFX_PATH = "Ralvovik_InGame_SFX_Wings_BeingClose";
	private const string WING_FLAPPING_SFX_PATH = "Ralvovik_InGame_SFX_WingsFlap";

	public GameObject m_LeftWing;
	public GameObject m_RightWing;
	public Animation m_WingAnimations;
	public float m_WingWidth;
	public bool m_ReadyToSwitchWings;

	protected Timer m_WingsTransitionTimer = new Timer(0f);
	protected string m_NextWingsName = string.Empty;

	private void Update()
	{
		// The transition timer is ticked here every frame, and SuperposeWings depends on this
		// tick.
		m_WingsTransitionTimer.Update();
	}

	public virtual void OpenWings()
	{
		if(m_WingAnimations != null)
		{
			m_WingAnimations.Play("OpenWings");
		}
	}

	public virtual void CloseWings()
	{
		if(m_WingAnimations != null)
		{
			m_WingAnimations.Play("CloseWings");
			// The folding sound plays only when an animation component is assigned.
			AudioManager.Instance.PlaySFX(WING_FOLDING_SFX_PATH);
		}
	}

	public virtual void SuperposeWings()
	{
		m_WingsTransitionTimer.m_OnUpdate = SuperposeWingsOverTime;
		m_WingsTransitionTimer.m_OnDone = SuperposeWingsImmediately;
		// The callbacks are assigned before Start, so the new transition uses them.
		m_WingsTransitionTimer.Start(WING_TRANSITION_IN_SECONDS);
	}

	public virtual void PlayFlappingSFX()
	{
		AudioManager.Instance.PlaySFX(WING_FLAPPING_SFX_PATH);
	}

	public virtual void ChangeWings()
	{
		m_ReadyToSwitchWings = true;
	}

	protected virtual void SuperposeWingsOverTime()
	{
		if(m_LeftWing != null)
		{
			m_LeftWing.transform.localScale = new Vector3(1, m_LeftWing.transform.localScale.y, m_LeftWing.transform.localScale.z);
			// With Ratio r, the left wing sits at x = -(m_WingWidth / 2)(1 - r) and the right wing
			// at +(m_WingWidth / 2)(1 - r); for a width of 2 and r = 0.25 they are at -0.75 and
			// +0.75.
			m_LeftWing.transform.localPosition = new Vector3(+0.0f -(m_WingWidth * 0.5f) * (1.0f - m_WingsTransitionTimer.Ratio),
			                                                 m_LeftWing.transform.localPosition.y,
			                                                 m_LeftWing.transform.localPosition.z);
			m_RightWing.transform.localScale = new Vector3(WingSuperposeRatio(),
			                                               m_RightWing.transform.localScale.y,
			                                               m_RightWing.transform.localScale.z);
			m_RightWing.transform.localPosition = new Vector3(+0.0f + (m_WingWidth * 0.5f) * (1.0f - m_WingsTransitionTimer.Ratio),
			                                                  m_RightWing.transform.localPosition.y,
			                                                  m_RightWing.transform.localPosition.z);
		}
	}

	protected virtual void SuperposeWingsImmediately()
	{
		if(m_LeftWing != null)
		{
			m_LeftWing.transform.localScale = new Vector3(1, m_LeftWing.transform.localScale.y, m_LeftWing.transform.localScale.z);
			m_LeftWing.transform.localPosition = new Vector3(0, 
			                                                 m_LeftWing.transform.localPosition.y,
			                                                 m_LeftWing.transform.localPosition.z);
			m_RightWing.transform.localScale = new Vector3(1, 
			                                               m_RightWing.transform.localScale.y,
			                                               m_RightWing.transform.localScale.z);
			m_RightWing.transform.localPosition = new Vector3(0, 
			                                                  m_RightWing.transform.localPosition.y,
			                                                  m_RightWing.transform.localPosition.z);
		}
	}

	protected virtual float WingSuperposeRatio()
	{
		// Equals 2r - 1: a Ratio of 0 gives -1 (mirrored), 0.5 gives 0 and 1 gives 1, so the right
		// wing flips through zero width.
		return 2.0f * (0.5f - (1 - m_WingsTransitionTimer.Ratio));
	}
}
