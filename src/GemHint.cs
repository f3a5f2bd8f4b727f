using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LandanoStudios.Collections;
using Fabrik.Core;

/// <summary>
/// Base script for a gem hint behaviour, handles switching from the gem itself to its hint animation
/// </summary>
public class GemHint : Subject
{
	public Animation m_MainHintAnimation;
	public List<Animation> m_HintAnimations;
	
	protected bool m_IsHintAnimationPlaying = false;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if(m_HintAnimations != null)
		{
			m_HintAnimations.Clear();
			m_HintAnimations = null;
		}
		m_MainHintAnimation = null;
	}
	
	protected virtual void Update ()
	{
		// Dont do anything during the pause process
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		// The hint counts as done when the main animation stops. Without one, it is done on the
		// next unpaused frame.
		if (m_IsHintAnimationPlaying)
		{
			if(m_MainHintAnimation == null || !m_MainHintAnimation.isPlaying)
			{
				OnHintAnimationStopped();
			}
		}
	}
	
	public virtual void PlayHint()
	{
		// The main animation is not played here, so it has to be included in m_HintAnimations.
		m_IsHintAnimationPlaying = true;
		if(m_HintAnimations != null)
		{
			// Play all hint animations
			m_HintAnimations.ForEach( (hintAnimation) =>
			{
				hintAnimation.Play();
			});
		}
	}
	
	protected virtual void OnHintAnimationStopped()
	{
		// Play the buzz sfx and trigger the sparkle (done in ColorGem.cs)
		m_IsHintAnimationPlaying = false;
		// Observers receive null as args.
		NotifyObservers(null);
	}
}
