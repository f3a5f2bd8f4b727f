/*
 * Fades a zoom's start element out and its end element in during the second half of the zoom.
 * SetupCrossFade must run first to load both elements and split the scale time. StartCrossFade
 * then arms the timer, which Update advances on each unpaused frame until the fade completes.
 */
using UnityEngine;

public class CrossFadeController : MonoBehaviour
{
	protected StepItem m_StartElement;
	protected StepItem m_EndElement;
	protected bool m_IsCrossFading;
	protected float m_TimeBeforeCrossFade;
	protected float m_CrossFadeTime;
	protected float m_Timer;
	
	protected virtual void Update()
	{
		if(PauseManager.Instance.IsPaused)
		{
			return;
		}

		if(m_IsCrossFading)
		{
			m_Timer += Time.deltaTime;
			UpdateFade();
		}
	}
	
	public virtual void SetupCrossFade(TransitionStep.sZoom zoom)
	{
		m_StartElement = StepManager.Instance.LoadPersistentObject(zoom.m_ZoomStartElement);
		m_EndElement = StepManager.Instance.LoadPersistentObject(zoom.m_ZoomEndElement);

		m_StartElement.InitCrossFade();
		m_EndElement.InitCrossFade();

		// Half the scale time waits and half fades: with scaleTime 2, the fade begins after 1
		// second and ends at 2.
		m_CrossFadeTime = zoom.m_ScaleTime/2.0f;
		m_TimeBeforeCrossFade = m_CrossFadeTime ;
	}
	
	public virtual void StartCrossFade()
	{
		m_IsCrossFading = true;
		m_Timer = 0;

	}
	
	protected virtual void UpdateFade()
	{
		if(m_Timer >= m_TimeBeforeCrossFade)
		{			
			float alpha =  Mathf.Clamp01((m_Timer - m_TimeBeforeCrossFade) / m_CrossFadeTime);
			
			m_StartElement.CrossFade(1.0f - alpha,false);
			m_EndElement.CrossFade(alpha,true);
			
			if(alpha >= 1.0f)
			{
				m_IsCrossFading = false;
			}
		}
	}
}
