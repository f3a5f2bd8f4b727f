/*
 * Slides a panel between closed, opened and hidden positions and tells its observers when each
 * move ends. Taps on the open button or touch blocker arrive through OnNotify; those taps and
 * Open, Close, Hide and Toggle all go through TogglePanel. TogglePanel sets a transitional state
 * and starts one interpolation. The interpolation's end callback sets the final state, notifies
 * observers and, for open and close, re-enables the buttons.
 */
using UnityEngine;

public class SidePanel : SubjectObserver
{
	public enum eState { OPENING, OPENED, CLOSING, CLOSED, HIDDING, HIDDEN };

	public UIButton m_OpenButton;
	public UIButton m_TouchBlocker;

	protected InterpolationAnimation m_Animation;

	public Vector2 m_ClosedPosition = Vector2.zero;
	public Vector2 m_OpenedPosition = Vector2.zero;
	public Vector3 m_HiddenPosition = Vector3.zero;

	public float m_TransitionDuration = 0.4f;

	public eState m_State = eState.CLOSED;

	public virtual void Awake()
	{
		if(m_TouchBlocker)
		{
			m_TouchBlocker.gameObject.SetActive(false);
		}
	}

	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);

		if((m_OpenButton != null && m_OpenButton.IsFired(subject, args)) || 
			(m_TouchBlocker != null && m_TouchBlocker.IsFired(subject, args)) )
		{
			// Any state other than CLOSED asks for CLOSED, so a tap from OPENED or HIDDEN closes
			// the panel; taps during a move are dropped by TogglePanel.
			TogglePanel(m_State == eState.CLOSED ? eState.OPENED : eState.CLOSED);
		}
	}

	public virtual void Open()
	{
		if(m_State != eState.OPENED)
		{
			// Overwriting the state first gets past TogglePanel's mid-move guard, so calling this
			// during a transition replaces the running animation.
			m_State = eState.CLOSED;
			TogglePanel(eState.OPENED);
		}
	}
	
	public virtual void Close()
	{
		if(m_State != eState.CLOSED)
		{
			m_State = eState.OPENED;
			TogglePanel(eState.CLOSED);
		}
	}

	public void Hide()
	{
		if(m_State != eState.HIDDEN)
		{
			m_State = eState.CLOSED;
			TogglePanel(eState.HIDDEN);
		}
	}

	/// Aux Methods ///

	public void Toggle()
	{
		TogglePanel(m_State == eState.CLOSED ? eState.OPENED : eState.CLOSED);
	}

	public void EnableButtons(bool enabled)
	{
		// The touch blocker always takes touches while it is shown: it covers the screen during a
		// move and, once opened, takes the tap outside the panel that closes it.
		foreach(Subject subject in m_SubjectsList)
		{
			// Subjects without a collider are skipped.
			if(subject.collider != null)
			{
				if(subject == m_TouchBlocker)
				{
					subject.collider.enabled = true;
				}
				else
				{
					subject.collider.enabled = enabled;
				}
			}
		}
	}

	protected virtual void OnPreOpen()
	{}

	protected virtual void OnPostClose()
	{}

	protected virtual void OnPreHide()
	{}

	/// Private Methods ///

	protected void TogglePanel(eState toState)
	{
		// Only one move runs at a time; requests made mid-transition are ignored rather than
		// queued.
		if(m_State == eState.CLOSING || m_State == eState.OPENING || m_State == eState.HIDDING)
		{
            return;
		}

        if (m_Animation != null)
        {
            // Removes the animation object from an earlier move before a new one is created.
            DestroyImmediate(m_Animation.gameObject);
            m_Animation = null;
        }

		// Setup Position
		Vector3 position = transform.localPosition;

		// Only x and y come from the target; z keeps the current local value, including for the
		// Vector3 hidden position.
		switch(toState) 
		{
		    case eState.OPENED:	
                m_State = eState.OPENING;

					OnPreOpen();
						
			        position.x = m_OpenedPosition.x;
			        position.y = m_OpenedPosition.y;
			
			        m_Animation = InterpolationAnimation.InterpolateObject(this.gameObject, position, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, OpenAnimationEnded);
			        break;
		    case eState.CLOSED:
                m_State = eState.CLOSING;

			        position.x = m_ClosedPosition.x;
			        position.y = m_ClosedPosition.y;
			
			        m_Animation = InterpolationAnimation.InterpolateObject(this.gameObject, position, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, CloseAnimationEnded);
			        break;
		    case eState.HIDDEN:
                m_State = eState.HIDDING;

					OnPreHide();
						
		    		position.x = m_HiddenPosition.x;
		    		position.y = m_HiddenPosition.y;
		           
		    		m_Animation = InterpolationAnimation.InterpolateObject(this.gameObject, position, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, HideAnimationEnded);
		    		break;
		}
		
		// Stays null for any target other than the three handled cases; then nothing starts and
		// the state is left as it was.
		if(m_Animation != null)
		{
			if(m_TouchBlocker != null)
			{
				m_TouchBlocker.gameObject.SetActive(true);
			}
			// Other buttons stay disabled while the panel moves, and the shown blocker takes stray
			// touches.
			EnableButtons(false);

			// Local mode matches the localPosition used to build the target.
			m_Animation._IsLocal = true;
			m_Animation.StartAnimation();
		}
	}

	private void OpenAnimationEnded(GameObject animatedObj)
    {
        m_State = eState.OPENED;

        // Notify Observers
        NotifyObservers(m_State);

        EnableButtons(true);
    }
	
	private void CloseAnimationEnded(GameObject animatedObj)
	{
	    // The blocker is hidden before the CLOSED notification goes out, so observers see the
	    // final layout.
	    if(m_TouchBlocker)
	    {
			m_TouchBlocker.gameObject.SetActive(false);
	    }
	    EnableButtons(true);

        m_State = eState.CLOSED;

		// Notify Observers
		NotifyObservers(m_State);

		// Subclass hook; it runs after the state is CLOSED and observers have been told.
		OnPostClose();
	}

    private void HideAnimationEnded(GameObject animatedObj)
    {
        // The state becomes HIDDEN only here, once the move has ended, so Hide can be requested
        // again until then.
        if (m_TouchBlocker)
        {
            m_TouchBlocker.gameObject.SetActive(false);
        }

        m_State = eState.HIDDEN;

        // Notify Observers
        NotifyObservers(m_State);
    }
}
