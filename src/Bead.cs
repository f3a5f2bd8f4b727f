/*
 * Makes a bead draggable by touch: a touch begins by recording its world-space start point, and
 * moves only count as a drag once they pass a distance threshold. From then on, each move places
 * the bead at a fixed depth, turns it toward the nearest necklace curve and dims it. Each drag
 * move and each handled touch end sends observers a dictionary whose "State" key holds the current
 * eBeadState. Start creates the touch component that OnTouchEnded reads and IsEnabled keeps in
 * sync.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bead : Subject, ITouchable
{
	#region Enums
	public enum eBeadAlignment
	{
		Center,
		Top
	}

	public enum eBeadState
	{
		IDLE,
		DRAGGING,
		ENDING_DRAG
	}
	#endregion

	#region Constants
	private const float DRAG_Z_DEPTH = -5f;
	/// <summary>
	/// Compared with the world-space distance from the touch start. A move from (0, 0) to (12, 16)
	/// is exactly 20 and still counts as a tap, while (15, 16) is about 21.9 and starts the drag.
	/// </summary>
	private const float DRAG_DISTANCE_THRESHOLD = 20f;
	#endregion

	#region Inspector Fields
	public string m_Id;
	#endregion

	#region Public Fields
	// **NB**: BoxCollider should be on home ScratchableObject so it has identity of the bead.
	public BoxCollider m_BeadNecklaceCollider;
	public Bead.eBeadAlignment m_VerticalAlignment;
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	#endregion

	#region Private Fields
	private TouchableComponent m_TouchComponent;
	private Bead.eBeadState m_CurrentState;

	private bool m_IsEnabled;
	private bool m_IsDragged;
	private bool m_SlideInitiated;
	private bool m_IsSliding;

	private Vector3 m_InitialTouchPosition = Vector3.zero;
	/// <summary>
	/// Both ratios start at -1 and are only stored here through their accessors; nothing in this
	/// class reads them.
	/// </summary>
	private float m_CurrentRatioOnNecklace = -1;
	private float m_GoalRatioOnNecklace = -1;
	private float m_Speed = 0.5f;

	private Necklace m_ClosestNecklace;

	private bool m_IsNewBead = true;

	private List<Renderer> m_Sprites = new List<Renderer>();
	#endregion

	#region Accessors
	public bool SlideInitiated
	{
		get
		{
			return m_SlideInitiated;
		}
		set
		{
			m_SlideInitiated = value;
		}
	}

	public bool IsSliding
	{
		get
		{
			return m_IsSliding;
		}
		set
		{
			m_IsSliding = value;
		}
	}

	public bool IsNewBead
	{
		get
		{
			return m_IsNewBead;
		}
		set
		{
			m_IsNewBead = value;
		}
	}

	public Bead.eBeadState State
	{
		get
		{
			return m_CurrentState;
		}
	}

	public float CurrentRatioOnNecklace
	{
		get
		{
			return m_CurrentRatioOnNecklace;
		}
		set
		{
			m_CurrentRatioOnNecklace = value;
		}
	}

	public float GoalRatioOnNecklace
	{
		get
		{
			return m_GoalRatioOnNecklace;
		}
		set
		{
			m_GoalRatioOnNecklace = value;
		}
	}

	public float Speed
	{
		get
		{
			return m_Speed;
		}
		set
		{
			m_Speed = value;
		}
	}

	public bool IsEnabled
	{
		get
		{
			return m_IsEnabled;
		}
		set
		{
			m_IsEnabled = value;
			// Before Start creates the touch component there is nothing to update, so Start copies
			// the flag itself.
			if (m_TouchComponent != null)
			{
				m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
			}
		}
	}

	public Necklace ClosestNecklace
	{
		// Write-only; SetRotation reads it, and while it is null a drag moves the bead without
		// turning it.
		set
		{
			m_ClosestNecklace = value;
		}
	}
	#endregion

	#region Unity Lifecycle Methods
	protected virtual void Awake()
	{
		// Falls back to this object's own box collider; Width and Height measure whichever
		// collider ends up here.
		if (m_BeadNecklaceCollider == null)
		{
			m_BeadNecklaceCollider = collider as BoxCollider;
		}

		UpdateChildRenderers();
	}

	protected virtual void Start()
	{
		// Register ourselves for touch component
		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
		SetBeadOpacity(1f);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(m_TouchComponent != null)
		{
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent = null;
		}

		m_Sprites = null;
	}
	#endregion

	#region Public Methods
	public void UpdateChildRenderers()
	{
		// Clearing first lets this run again after children change without listing any renderer
		// twice; inactive children are included.
		m_Sprites.Clear();

		Renderer[] sprites = GetComponentsInChildren<Renderer>(true);
		foreach (Renderer sprite in sprites)
		{
			m_Sprites.Add(sprite);
		}
	}

	public void SetBeadColor(Color color)
	{
		renderer.material.color = color;
	}

	public float Width()
	{
		// Collider size times the collider's own local scale, ignoring parent scale: size.x 40 at
		// localScale.x 1.5 gives 60.
		return m_BeadNecklaceCollider.size.x * m_BeadNecklaceCollider.transform.localScale.x;
	}

	public float Height()
	{
		return m_BeadNecklaceCollider.size.y * m_BeadNecklaceCollider.transform.localScale.y;
	}
	#endregion

	#region ITouchable Implementation
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (m_IsEnabled)
		{
			m_IsDragged = false;

			// Track initial touch in world space so that we can determine when the user is
			// truly dragging the bead as opposed to just slightly moving during the tap.
			m_InitialTouchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
		}

		// Claims the touch even when disabled; only recording the start point depends on
		// m_IsEnabled.
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsEnabled)
		{
			// Determine if we're actually dragging based on distance tap has moved in world space
			if (!m_IsDragged)
			{
				Vector3 pos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
				Vector3 dragDistance = pos - m_InitialTouchPosition;
				
				if (dragDistance.magnitude > DRAG_DISTANCE_THRESHOLD)
				{
					m_IsDragged = true;
				}
			}

			// Only actually drag if threshold has been met
			if (m_IsDragged)
			{
				// Once dragging, every move event repositions, rotates, dims and notifies again,
				// not just the first one.
				SetPosition(evt);
				SetRotation(evt);
				SetBeadOpacity(0.5f);
				m_CurrentState = Bead.eBeadState.DRAGGING;

				Dictionary<string, object> notification = new Dictionary<string,object>();
				notification.Add("State", m_CurrentState);
				NotifyObservers(notification);
			}
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		// Acts only when the touch component reports the touch as ended; in any other state this
		// call changes nothing.
		if (m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
		{
			if (m_IsEnabled && m_IsDragged)
			{
				SetPosition(evt);
			}
			m_IsDragged = false;
			SetBeadOpacity(1f);
			// A drag that ends reports ENDING_DRAG, which the next handled end turns into IDLE; a
			// plain tap from IDLE reports IDLE.
			m_CurrentState = m_CurrentState == Bead.eBeadState.DRAGGING ? Bead.eBeadState.ENDING_DRAG : Bead.eBeadState.IDLE;

			Dictionary<string, object> notification = new Dictionary<string, object>();
			notification.Add("State", m_CurrentState);
			NotifyObservers(notification);
		}
	}
	#endregion

	#region Private Methods
	private void SetPosition(TouchEvent evt)
	{
		Vector3 pos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
		transform.position = new Vector3(pos.x, pos.y, DRAG_Z_DEPTH);
	}

	private void SetRotation(TouchEvent evt)
	{
		Vector3 touchPos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));

		if (m_ClosestNecklace != null)
		{
			Vector3 closestPointOnBezier = (Vector3) m_ClosestNecklace.Chain.m_Bezier.ClosestPointOnBezier(touchPos);
			// Points the bead's up axis from the finger toward the closest point on the curve,
			// kept in the screen plane by dropping z.
			Vector3 beadUpVector = (closestPointOnBezier - touchPos).normalized;
			beadUpVector.z = 0;
			transform.up = beadUpVector;
		}
	}

	private void SetBeadOpacity(float opacity)
	{
		foreach(Renderer child in m_Sprites)
		{
			if (child.material != null)
			{
				// Keeps each renderer's RGB and replaces only alpha; reading material gives each
				// renderer its own material instance.
				child.material.SetColor("_Color", new Color(child.material.color.r, child.material.color.g, child.material.color.b, opacity));
			}
		}
	}
	#endregion
}
