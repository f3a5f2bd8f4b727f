/*
 * Drives a hair-change Animation through three clips. StartAnimation activates the object and
 * plays Start at 0.75 speed with Loop queued after it. EndAnimation plays End, while Reset and
 * Pause act only on the Start clip's time and speed.
 */
using UnityEngine;

public class HairController : MonoBehaviour 
{
	protected const string STARTING_ANIMATION = "Start";
	protected const string LOOPING_ANIMATION = "Loop";
	protected const string ENDING_ANIMATION = "End";
	
	public Animation m_HairChangeAnimation;
	protected ColorableSelection m_ColorableHairdo;
	
	private float m_AnimationSpeed;   
  	
	public ColorableSelection ColorableHairdo
	{
		get
		{
			return m_ColorableHairdo;
		}
		
		set
		{
			m_ColorableHairdo = value;
		}
	}
	
	private void Start()
	{
		// Set in Start rather than at declaration, so until Start runs the field holds 0.
		m_AnimationSpeed = 0.75f;
	}  	 
	
	public void StartAnimation()
	{
		if (m_HairChangeAnimation != null) 
		{
			m_HairChangeAnimation.gameObject.SetActive(true);
			m_HairChangeAnimation[STARTING_ANIMATION].speed = m_AnimationSpeed;
			m_HairChangeAnimation.Play(STARTING_ANIMATION);
			m_HairChangeAnimation.PlayQueued(LOOPING_ANIMATION);	
		}
	}
	
	public void EndAnimation()
	{
		if (m_HairChangeAnimation != null) 
		{
			m_HairChangeAnimation.Play(ENDING_ANIMATION);	
		}
	}
	
	public void ResetAnimation()
	{
		if (m_HairChangeAnimation != null) 
		{
			m_HairChangeAnimation[STARTING_ANIMATION].time = 0;
		}
	}
	
	public void PauseAnimation()
	{
		if (m_HairChangeAnimation != null) 
		{
			m_HairChangeAnimation[STARTING_ANIMATION].speed = 0;	
		}
	}   
}
