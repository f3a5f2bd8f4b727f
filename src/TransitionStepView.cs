using UnityEngine;
using System.Collections;

/// <summary>
/// Non-generic view for plain transition steps with base step components.
/// </summary>
public class TransitionStepView : TransitionStepView<TransitionStep,StepComponent> 
{

}

/// <summary>
/// This class can be directly inherited in novels. The only thing that you need to modify is the zoom steps.
/// </summary>
public class TransitionStepView<T, U> : StepView<T,U> 
	where T : TransitionStep
	where U : StepComponent
{	
	protected const float DEFAULT_TRANSITION_DEPTH = 15f;
	/// <summary>
	/// Each call to UpdateToNextState moves one step round the cycle IDLE, ZOOM_OUT, WAITING,
	/// ZOOM_IN and back to IDLE.
	/// </summary>
	public enum eTransitionState
	{
		IDLE,
		ZOOM_OUT,
		ZOOM_IN,
		WAITING
	}

	public CrossFadeController	m_CrossFadeController;

	protected eTransitionState	m_TransitionState;
	protected float				m_Timer;
	protected float				m_OpeningFlashTime;
	protected float				m_ClosingFlashTime;

	[SerializeField] Flash		m_Flash;
	
	// Update is called once per frame
	protected override void Update () 
	{
		// While paused, both the base update and the waiting countdown stop, so the wait resumes
		// where it left off.
		if(PauseManager.Instance.IsPaused)
		{
			return;
		}

		base.Update();

		switch(m_TransitionState)
		{
		case eTransitionState.WAITING:
			m_Timer -= Time.deltaTime;
			// The timer was set from WaitingTime on entering WAITING, and is counted in seconds
			// because it is reduced by deltaTime.
			if(m_Timer <= 0)
			{
				OnStepFinish();
			}
			break;
		}	
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		// The flash times must be copied before the state changes, because the opening and closing
		// sequences read these fields.
		m_OpeningFlashTime = m_Step.OpeningFlashTime;
		m_ClosingFlashTime = m_Step.ClosingFlashTime;

		UpdateToNextState();
	}

	protected virtual void UpdateToNextState()
	{
		eTransitionState previousState = m_TransitionState;

		switch(m_TransitionState)
		{
		case eTransitionState.IDLE:
			m_TransitionState = eTransitionState.ZOOM_OUT;
			break;
		case eTransitionState.ZOOM_OUT:
			m_TransitionState = eTransitionState.WAITING;
			break;
		case eTransitionState.ZOOM_IN:
			m_TransitionState = eTransitionState.IDLE;
			break;
		case eTransitionState.WAITING:
			m_TransitionState = eTransitionState.ZOOM_IN;
			break;
		}

		// Every case changes the state, so this always fires; for IDLE the handler does nothing.
		if(m_TransitionState != previousState)
		{
			OnStateChanged(previousState);
		}
	}

	protected virtual void OnStateChanged(eTransitionState previousState)
	{
		switch(m_TransitionState)
		{
		case eTransitionState.ZOOM_OUT:
			StartZoomOut();
			break;
		case eTransitionState.ZOOM_IN:
			StartZoomIn();
			break;
		case eTransitionState.WAITING:
			OnWaitingState();
			break;
		}
	}

	protected override void StartOpeningSequence ()
	{
		UpdateToNextState();

		m_OpeningFlashTime = m_Step.OpeningFlashTime;
		if(m_Flash != null && m_OpeningFlashTime > 0f)
		{
			m_Flash.FadeOut(m_OpeningFlashTime, null);
		}
	}

	protected override void StartClosingSequence()
	{
		UpdateToNextState();

		if(m_Flash != null && m_ClosingFlashTime > 0f)
		{
			m_Flash.FadeIn(m_ClosingFlashTime, null);
		}
	}

	protected virtual void StartZoomOut()
	{
		// With no zoom configured the finish handler runs at once, so the sequence still moves on.
		if(m_Step.Zooms.ContainsKey(TransitionStep.eZoomTypes.ZOOM_OUT))
		{
			Zoom(m_Step.Zooms[TransitionStep.eZoomTypes.ZOOM_OUT]);
		}
		else
		{
			OnZoomOutFinished();
		}

	}

	protected virtual void OnZoomOutFinished()
	{
		// The base version is called directly because the override would advance the state a
		// second time.
		DisableStepItem(TransitionStep.eZoomTypes.ZOOM_OUT);
		// Finish the transition sequence, start opening sequence
		base.StartOpeningSequence();
	}

	protected virtual void StartZoomIn()
	{
		if(m_Step.Zooms.ContainsKey(TransitionStep.eZoomTypes.ZOOM_IN))
		{
			Zoom(m_Step.Zooms[TransitionStep.eZoomTypes.ZOOM_IN]);
		}
		else
		{
			OnZoomInFinished();
		}
	}
	
	protected virtual void Zoom(TransitionStep.sZoom zoom)
	{
		// Both the target and the moving object are looked up from the start element; the target
		// is searched among its children.
		StepTarget stepTarget = FindStepTarget(zoom.m_ZoomStartElement, zoom.m_Target);
		StepItem objectToZoom = StepManager.Instance.LoadPersistentObject(zoom.m_ZoomStartElement);
		if(stepTarget != null && objectToZoom != null && objectToZoom.DynamicObject != null)
		{
			// Assume that the element we are zooming is the background
			// It will not need to be at a different depth. So we don't
			// need to move it by transition depth		
			float depth = zoom.m_ZoomStartElement == zoom.m_ZoomEndElement ? 0f : DEFAULT_TRANSITION_DEPTH;
			// Reposition the item
			Vector3 movePosition = new Vector3(-stepTarget.transform.localPosition.x, -stepTarget.transform.localPosition.y, objectToZoom.transform.position.z + depth);
			// The move goes to the negated local position of the target: a target at (2, -1) sends
			// the object to (-2, 1).
			Hashtable moveParams = new Hashtable();
			moveParams.Add("position", movePosition);
			moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
			moveParams.Add("time", zoom.m_ScaleTime);
			iTween.MoveTo(objectToZoom.DynamicObject, moveParams);
		
			// Scale the item. Only scale the view and not the overlay
			Hashtable scaleParams = new Hashtable();
			scaleParams.Add("scale", new Vector3(zoom.m_ScaleTo, zoom.m_ScaleTo, 1f));
			scaleParams.Add("easetype", iTween.EaseType.easeInOutQuad);
			// Only the scale tween reports completion; both tweens use m_ScaleTime so they end
			// together. The handler is found by name, so renaming OnZoomFinished breaks the
			// callback.
			scaleParams.Add("oncompletetarget", this.gameObject);
			scaleParams.Add("oncomplete", "OnZoomFinished");
			scaleParams.Add("time", zoom.m_ScaleTime);
			iTween.ScaleTo(objectToZoom.DynamicObject, scaleParams);

			// Rest visual stuff
			if(zoom.m_ZoomStartElement != zoom.m_ZoomEndElement)
			{
				// Reposition the start element so that we can start the cross fade
				objectToZoom.transform.position = new Vector3(objectToZoom.transform.position.x, objectToZoom.transform.position.y, objectToZoom.transform.position.z + depth);
			
				// The end element is reset before the cross fade is set up so it fades in at the
				// centre at unit scale.
				ResetEndElement(zoom.m_ZoomEndElement);
				StartCrossFade(zoom);
			}
		}
		else
		{
			Debug.LogError("Zoom could not be initiated, the target named "+zoom.m_Target+" was not found or the moving object named "+zoom.m_ZoomStartElement+" could not be loaded");
			// The sequence moves on as with no zoom configured.
			OnZoomFinished();
		}
	}
	
	// CALL ONCE, Zoom process just finished, stop it now
	protected virtual void OnZoomFinished()
	{
		// The callback is routed by the current state; in WAITING or IDLE it does nothing.
		switch(m_TransitionState)
		{
		case eTransitionState.ZOOM_IN:
			OnZoomInFinished();
			break;
		case eTransitionState.ZOOM_OUT:
			OnZoomOutFinished();
			break;
		}
	}
	
	protected virtual void OnZoomInFinished()
	{
		DisableStepItem(TransitionStep.eZoomTypes.ZOOM_IN);

		base.StartClosingSequence();
	}

	protected virtual void OnWaitingState()
	{
		m_Timer = m_Step.WaitingTime;
	}

	protected virtual void StartCrossFade(TransitionStep.sZoom zoom)
	{
		if(m_CrossFadeController != null)
		{
			m_CrossFadeController.SetupCrossFade(zoom);
			m_CrossFadeController.StartCrossFade();
		}
	}
	
	/// <summary>
	/// Reset the end element at the center, in default scale. Because where would you want to finish
	/// If not where there was no end element
	/// </summary>
	protected virtual void ResetEndElement(string objectName)
	{
		StepItem objectToReset = StepManager.Instance.LoadPersistentObject(objectName);
		if(objectToReset != null)
		{
			objectToReset.transform.localPosition = Vector3.zero;
			objectToReset.DynamicObject.transform.localPosition = Vector3.zero;
			objectToReset.DynamicObject.transform.localScale = Vector3.one;
			objectToReset.StaticObject.transform.localPosition = Vector3.zero;
			objectToReset.StaticObject.transform.localScale = Vector3.one;
		}
	}
	
	private StepTarget FindStepTarget(string startElement, string name)
	{
		StepItem startItem = StepManager.Instance.LoadPersistentObject(startElement);
		if(startItem == null)
		{
			return null;
		}
		StepTarget[] stepTargets = startItem.GetComponentsInChildren<StepTarget>(true);
		foreach(StepTarget stepTarget in stepTargets)
		{
			// The first child whose tag matches wins; null is returned when none matches.
			if(stepTarget.m_TargetTag == name)
			{
				return stepTarget;
			}
		}	
		return null;
	}
	
	private void DisableStepItem(TransitionStep.eZoomTypes zoomType)
	{
		if(m_Step.Zooms.ContainsKey(zoomType))
		{
			TransitionStep.sZoom zoom = m_Step.Zooms[zoomType];
			
			// Disable what ever you are zooming out, if its is different than the next element that will appear
			if(zoom.m_ZoomStartElement != zoom.m_ZoomEndElement)
			{
				StepItem itemToZoom = StepManager.Instance.LoadPersistentObject(zoom.m_ZoomStartElement);
				if(itemToZoom != null)
				{
					itemToZoom.gameObject.SetActive(false);	
				}
			}
		}
	}
}
