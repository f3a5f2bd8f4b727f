/*
 * Drives a renderer's material alpha through timed fade-in and fade-out states and fires optional
 * callbacks when each one finishes. Play runs a full flash, fading in and then out on its own.
 * FadeIn stops at full alpha, and FadeOut ends at zero. Update counts the shared timer down on
 * each unpaused frame and maps it to alpha. Stop cancels without calling either callback.
 */
using UnityEngine;

public class Flash : MonoBehaviour 
{

	private const float TIME_FADE_IN = 0.5f;

	private const float TIME_FADE_OUT = 1.0f;

	public delegate void OnStateCompleted();

	public Renderer m_FlashAsset;

	protected OnStateCompleted m_OnFadeInCompleted;
	protected OnStateCompleted m_OnFadeOutCompleted;

	private float m_Timer;

	private eState m_CurrentState;

	/// <summary>
	/// Set only by Play, so reaching full alpha chains into a fade-out; FadeIn clears it.
	/// </summary>
	private bool m_IsFlashing;

	private float m_Alpha;

	public float m_TimeFadeIn = TIME_FADE_IN;

	public float m_TimeFadeOut = TIME_FADE_OUT;

	// Use this for initialization
	void Start () 
	{
		SetAlpha(0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(PauseManager.Instance.IsPaused)
		{
			return;
		}

		if(m_CurrentState != eState.IDLE)
		{
			m_Timer -= Time.deltaTime;
			if(m_Timer <= 0)
			{
				if(m_CurrentState == eState.FADE_IN)
				{
					OnFadeInCompleted();
				}
				else if(m_CurrentState == eState.FADE_OUT)
				{
					OnFadeOutCompleted();
				}
			}
			else
			{
				if(m_CurrentState == eState.FADE_IN)
				{
					// Alpha rises as the timer falls: with m_TimeFadeIn 0.5 and 0.2 seconds left,
					// alpha is 0.6.
					SetAlpha(1.0f - m_Timer/m_TimeFadeIn);
				}
				else if(m_CurrentState == eState.FADE_OUT)
				{
					// Alpha falls linearly from 1 to 0 over m_TimeFadeOut.
					SetAlpha(m_Timer/m_TimeFadeOut);
				}
			}
		}
	}

	void OnDestroy()
	{
		m_FlashAsset = null;
		m_OnFadeInCompleted = null;
		m_OnFadeOutCompleted = null;
	}

	public void Play(OnStateCompleted onFadeInComplete = null, OnStateCompleted onFadeOutComplete = null)
	{
		m_Timer = m_TimeFadeIn;
		m_CurrentState = eState.FADE_IN;
		SetAlpha(0);
		if(m_FlashAsset != null)
		{
			m_FlashAsset.enabled = true;
		}
		m_IsFlashing = true;

		m_OnFadeInCompleted = onFadeInComplete;
		m_OnFadeOutCompleted = onFadeOutComplete;
	}

	public void FadeOut(float time, OnStateCompleted onFadeOutComplete = null)
	{
		SetAlpha (1.0f);

		m_OnFadeOutCompleted = onFadeOutComplete;

		// The given time replaces m_TimeFadeOut, so a later Play also fades out over this
		// duration.
		m_TimeFadeOut = time;
		m_CurrentState = eState.FADE_OUT;
		m_Timer = time;
	}

	public void FadeIn(float time, OnStateCompleted onFadeInComplete = null)
	{
		SetAlpha(0.0f);

		m_OnFadeInCompleted = onFadeInComplete;

		m_TimeFadeIn = time;
		m_CurrentState = eState.FADE_IN;
		m_Timer = time;
		m_IsFlashing = false;
	}

	public void Stop()
	{
		m_Timer = 0.0f;
		m_CurrentState = eState.IDLE;
		if(m_FlashAsset != null)
		{
			m_FlashAsset.enabled = false;
		}

		m_OnFadeInCompleted = null;
		m_OnFadeOutCompleted = null;
	}


	private void SetAlpha(float alpha)
	{
		m_Alpha = alpha;
		if(m_FlashAsset != null 
		   && m_FlashAsset.material != null
		   && m_FlashAsset.material.HasProperty("_Color"))
		{
			m_FlashAsset.material.color = new Color(m_FlashAsset.material.color.r,m_FlashAsset.material.color.g,m_FlashAsset.material.color.b,m_Alpha);
			// The renderer is hidden whenever alpha reaches zero; without a material that has
			// _Color, only m_Alpha changes.
			m_FlashAsset.enabled = m_Alpha > 0;
		}
	}

	private void OnFadeInCompleted()
	{
		SetAlpha(1.0f);

		if(m_IsFlashing)
		{
			m_CurrentState = eState.FADE_OUT;
			m_Timer = m_TimeFadeOut;
		}
		else
		{
			m_CurrentState = eState.IDLE;
		}
		
		// The state is updated before the callback runs, so the callback sees the new state; the
		// stored callback is then cleared so it does not fire again.
		if(m_OnFadeInCompleted != null)
		{
			m_OnFadeInCompleted();
		}
		
		m_OnFadeInCompleted = null;
	}

	private void OnFadeOutCompleted()
	{
		SetAlpha(0.0f);
		m_CurrentState = eState.IDLE;
		
		if(m_OnFadeOutCompleted != null)
		{
			m_OnFadeOutCompleted();
		}
		
		m_OnFadeOutCompleted = null;
	}
	
	public enum eState
	{
		IDLE = 0,
		FADE_IN,
		FADE_OUT,
	}
}
