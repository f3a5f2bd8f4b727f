/*
 * Arranges an ordered row of beads along a chain's Bezier curve, packed edge to edge. A bead's
 * goal ratio comes from the widths of the beads before it and from the chain's alignment. Update
 * moves each bead's current ratio toward its goal and places it on the curve. Adding, inserting or
 * removing a bead recomputes every goal ratio and then drops beads that spill past the chain's
 * min/max ratio. While a bead is dragged, a placeholder bead sits in the list to open a gap.
 * Observers are notified of bead events and slides.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Necklace : Subject
{
	public enum eBeadEvents
	{
		SHIFTED = 0,
		DELETED,
		NEW
	}
	
	public enum eBeadSlide
	{
		STARTED = 0,
		ENDED,
		NO_SLIDE
	}
	
	/// <summary>
	/// {0} is replaced by the chain id in InstantiateChain.
	/// </summary>
	private const string CHAIN_PREFAB_PATH = "Prefabs/GameScene/GameItems/Necklace/Chains/{0}";
	private const string EMPTY_BEAD_PREFAB_PATH = "Prefabs/GameScene/GameItems/Necklace/Beads/EmptyBead";

	private const float BEAD_FALLING_SPEED = 1.0f;
	public const float BEAD_MOVING_SPEED = 0.5f;

	#region Private Fields
	/// <summary>
	/// List order is the order along the chain from the min-ratio end; goal ratios are derived from
	/// it.
	/// </summary>
	private LinkedList<Bead> m_Beads = new LinkedList<Bead>();
	/// <summary>
	/// Placeholder that holds a slot in m_Beads while a bead is dragged; it is created lazily and
	/// destroyed when the shift ends.
	/// </summary>
	private Bead m_EmptySpaceBead;
	private Chain m_Chain;
	private static float BEAD_Z_DEPTH = -1.0f;
	private int m_NumBeadsAddedForVOPrompt;
	private const int NUM_BEADS_ADDED_FOR_VO_PROMPT = 5;
	/// <summary>
	/// -1 means no placeholder was in the list at the last CheckForNewShift.
	/// </summary>
	private int m_LastEmptyBeadIndex = -1;
	private const float BIGGEST_BEAD_WIDTH = 100.0f;
	/// <summary>
	/// World-unit room kept free at the chain ends; it is used for spawning, the full test and
	/// ratio clamping.
	/// </summary>
	private float m_BiggestBeadWidth = BIGGEST_BEAD_WIDTH;
	private Puff m_Puff;
	#endregion

	#region Unity Methods
	private void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		foreach (Bead bead in m_Beads)
		{
			// Only beads that have not reached their goal are moved and repositioned here; beads
			// at rest keep their transform.
			if (bead.GoalRatioOnNecklace != bead.CurrentRatioOnNecklace)
			{
				bead.IsEnabled = false;
				bool isMovingRight = bead.GoalRatioOnNecklace >= bead.CurrentRatioOnNecklace;
				if (isMovingRight)
				{
					// Speed is in ratio units per second, scaled by the chain's modifier.
					bead.CurrentRatioOnNecklace += Time.deltaTime * bead.Speed * m_Chain.m_BeadSpeedModifier;
				}
				else
				{
					bead.CurrentRatioOnNecklace -= Time.deltaTime * bead.Speed * m_Chain.m_BeadSpeedModifier;
				}

				if (bead.SlideInitiated)
				{
					NotifyObservers(eBeadSlide.STARTED);
					bead.IsSliding = true;
					bead.SlideInitiated = false;
				}
				
				// Snaps to the goal once a step overshoots, so a bead never oscillates around it.
				if ((bead.CurrentRatioOnNecklace >= bead.GoalRatioOnNecklace && isMovingRight) || (bead.CurrentRatioOnNecklace <= bead.GoalRatioOnNecklace && !isMovingRight))
				{
					bead.CurrentRatioOnNecklace = bead.GoalRatioOnNecklace;
					bead.IsEnabled = true;
					
					if (bead.IsSliding)
					{
						NotifyObservers(eBeadSlide.ENDED);
						bead.IsSliding = false;
					}
				}

				SetBeadOnNecklace(bead, bead.CurrentRatioOnNecklace);
			}
		}
	}
	#endregion

	#region Public Methods
	public LinkedList<Bead> Beads
	{
		get {return m_Beads;}
	}

	public Chain Chain
	{
		get {return m_Chain;}
	}
	
	public float BiggestBeadWidth
	{
		set { m_BiggestBeadWidth = value; }
	}
	
	public bool NecklaceFull
	{
		get
		{
			// A centered row grows at both ends, so it is full only when neither end has room for
			// the biggest bead. A left-aligned row grows only to the right, and a right-aligned
			// row only to the left.
			switch (m_Chain.m_Alignment)
			{
				default:
				{
					return !CanAddOnTheLeft() && !CanAddOnTheRight();
				}
				case Chain.eAlignment.LEFT_OR_TOP:
				{
					return !CanAddOnTheRight();
				}
				case Chain.eAlignment.RIGHT_OR_BOTTOM:
				{
					return !CanAddOnTheLeft();
				}
			}
		}
	}

	public bool IsInSafeZone(Vector2 position)
	{
		return (m_Chain.IsInSafeZone(position));
	}

	public void AddBead(Bead bead, bool fromDrag)
	{
		// Duplicate adds are ignored.
		if (!m_Beads.Contains(bead))
		{
			if (fromDrag)
			{
				bead.CurrentRatioOnNecklace = GetClosestRatio(bead);
			}
			else
			{
				//SPAWN it on the right of the last bead... Not on the very right of the chain ! 
				bead.CurrentRatioOnNecklace = m_Chain.m_MaxRatio - m_BiggestBeadWidth / GetChainLength();
			}
			
			// Appending last places the bead at the far end of the row. It then slides from the
			// start ratio chosen above to its computed goal.
			m_Beads.AddLast(bead);
			bead.transform.parent = this.transform;
			bead.SlideInitiated = true;

			SetBeadsGoalRatio();
			AutoDeleteExcessBeads(bead);
			NotifyObservers(eBeadEvents.NEW);

			// Set after SetBeadsGoalRatio, which resets every bead to BEAD_MOVING_SPEED, so only
			// the new bead moves at the falling speed.
			bead.Speed = BEAD_FALLING_SPEED;

			//VO
			PlayNewBeadVO(bead);

			StepManager.Instance.GetCurrentStep().AddItem(bead.m_Id, 1);
		}
	}

	//Replace the empty space bead with the new bead
	public void InsertBead(Bead bead)
	{
		if (bead == null)
		{
			return;
		}
		
		if (m_EmptySpaceBead != null && m_Beads.Contains(m_EmptySpaceBead))
		{
			// Overwrites the placeholder's node, so the new bead takes its exact slot.
			// DestroyEmptyBead then finds no placeholder in the list and only destroys its object.
			m_Beads.Find(m_EmptySpaceBead).Value = bead;
			DestroyEmptyBead();
			m_LastEmptyBeadIndex = -1;
			// A bead that is neither first nor last is snapped in place. An end bead is snapped
			// only at the end the row is anchored to; otherwise it starts from its nearest clamped
			// ratio and slides.
			if (m_Beads.First.Value == bead || m_Beads.Last.Value == bead)
			{
				if (m_Chain.m_Alignment == Chain.eAlignment.LEFT_OR_TOP && m_Beads.First.Value == bead
				    || m_Chain.m_Alignment == Chain.eAlignment.RIGHT_OR_BOTTOM && m_Beads.Last.Value == bead
				    || m_Chain.m_Alignment == Chain.eAlignment.MIDDLE && m_Beads.First.Value != bead && m_Beads.Last.Value != bead)
				{
					SetBeadOnNecklaceWithoutAnimation(bead);
					NotifyObservers(eBeadSlide.NO_SLIDE);
				}
				else
				{
					bead.CurrentRatioOnNecklace = GetClosestRatio(bead);
					bead.SlideInitiated = true;
				}
			}
			else
			{
				SetBeadOnNecklaceWithoutAnimation(bead);
				NotifyObservers(eBeadSlide.NO_SLIDE);
			}
			bead.transform.parent = this.transform;
		}

		SetBeadsGoalRatio();
		AutoDeleteExcessBeads(bead);
		StepManager.Instance.GetCurrentStep().AddItem(bead.m_Id, 1);
		NotifyObservers(eBeadEvents.NEW);
		PlayNewBeadVO(bead);
	}

	public void RemoveBead(Bead bead)
	{
		if (m_Beads.Contains(bead))
		{
			// Only unlinks the bead and updates the step count; the caller owns destroying its
			// GameObject.
			m_Beads.Remove(bead);
			StepManager.Instance.GetCurrentStep().RemoveItem(bead.m_Id, 1);
			SetBeadsGoalRatio();
		}
	}
	
	public void ShiftBeadsAtClosestOpening(Bead beadDragged)
	{
		if (m_Beads.Count > 0)
		{
			// Projects the dragged bead onto the curve and picks the bead nearest that point. It
			// then compares that point's distance to the bead's left and right collider edges to
			// decide which side gets the gap.
			Vector2 pointOnNecklace = m_Chain.m_Bezier.ClosestPointOnBezier(beadDragged.transform.position);
			Bead beadTouched = m_Beads.First.Value;
			float closestDistance = float.MaxValue;
			foreach (Bead bead in m_Beads)
			{
				if (Vector2.Distance(pointOnNecklace, bead.transform.position) < closestDistance)
				{
					beadTouched = bead;
					closestDistance = Vector2.Distance(pointOnNecklace, bead.transform.position);
				}
			}
			
			Vector3 leftSidePosition = beadTouched.transform.TransformPoint((beadTouched.collider as BoxCollider).center - new Vector3(beadTouched.Width()/2, 0, 0));
			Vector3 rightSidePosition = beadTouched.transform.TransformPoint((beadTouched.collider as BoxCollider).center + new Vector3(beadTouched.Width()/2, 0, 0));

			bool isTouchedFromLeft = 
				Vector3.Distance(pointOnNecklace, leftSidePosition) <= 
				Vector3.Distance(pointOnNecklace, rightSidePosition);
			ShiftBeads(beadTouched, beadDragged, isTouchedFromLeft);
		}
	}

	//Make an empty space next to the touched bead, to push the others.
	public void ShiftBeads(Bead beadTouched, Bead beadInserted, bool touchedLeft)
	{
		// The index is taken while any existing placeholder is still in the list; InsertEmptyBead
		// depends on this.
		int indexOfBead = m_Beads.ToList<Bead>().IndexOf(beadTouched);
		InsertEmptyBead(indexOfBead, beadInserted, touchedLeft);
		SetBeadsGoalRatio();
		CheckForNewShift();
	}

	public void RemoveShift()
	{
		if (m_EmptySpaceBead != null)
		{
			DestroyEmptyBead();
			m_LastEmptyBeadIndex = -1;
			SetBeadsGoalRatio();
			// Notifies only when a placeholder existed, so repeated calls stay silent.
			NotifyObservers(eBeadEvents.SHIFTED);
		}
	}

	public void CenterBeads()
	{
		// Removes the placeholder first so the snapped positions leave no gap.
		DestroyEmptyBead();

		foreach (Bead bead in m_Beads)
		{
			SetBeadOnNecklaceWithoutAnimation(bead);
		}
	}
	
	public void SwitchChain(string chainId)
	{
		if (m_Chain != null)
		{
			// Unity defers Destroy to the end of the frame.
			Destroy(m_Chain.gameObject);
		}
		InstantiateChain(chainId);
		// Ratios depend on the new curve's cached points and length, so BuildBezier must run
		// before CenterBeads.
		m_Chain.BuildBezier();
		CenterBeads();
	}

	public void SetLayer(string layerName)
	{
		int layerNumber = LayerMask.NameToLayer(layerName);

		// Also includes this object's own Transform.
		Transform[] childrenTransform = GetComponentsInChildren<Transform>();
		foreach (Transform t in childrenTransform)
		{
			t.gameObject.layer = layerNumber;
		}
	}

	public Vector2 NecklaceDimensions()
	{
		float widthMaxValue = 0;
		float widthMinValue = 0;
		float heightMaxValue = 0;
		float heightMinValue = 0;
		
		GetExtents(ref widthMaxValue,
			ref widthMinValue,
			ref heightMaxValue,
			ref heightMinValue
			);

		// The width and height of the union of the chain sprite's and all beads' renderer bounds.
		return new Vector2((widthMaxValue - widthMinValue), 
		                   (heightMaxValue - heightMinValue));
	}
	
	public Vector2 NecklaceCenter()
	{
		float widthMaxValue = 0;
		float widthMinValue = 0;
		float heightMaxValue = 0;
		float heightMinValue = 0;
		
		GetExtents(ref widthMaxValue,
		           ref widthMinValue,
		           ref heightMaxValue,
		           ref heightMinValue
		           );
		
		return new Vector2(widthMinValue + (widthMaxValue - widthMinValue)/2 , 
		                   heightMinValue + (heightMaxValue - heightMinValue)/2);
	}
	#endregion

	#region Private Methods

	private void SetBeadOnNecklaceWithoutAnimation(Bead bead)
	{
		float ratio = GetBeadRatio(bead);
		SetBeadOnNecklace(bead, ratio);
		bead.GoalRatioOnNecklace = ratio;
		bead.CurrentRatioOnNecklace = ratio;
		bead.IsEnabled = true;
	}

	private void SetBeadOnNecklace(Bead bead, float ratio)
	{
		if (bead.State != Bead.eBeadState.DRAGGING)
		{
			// The tangent is a central difference 0.01 ratio either side of the bead; rotating it
			// 90° gives the normal used as the bead's up.
			Vector3 tangent = (Vector3) (GetChainPosition(ratio + 0.01f) - GetChainPosition(ratio - 0.01f)).normalized;
			Vector3 normal = new Vector3(-tangent.y, tangent.x, 0);
			bead.transform.up = normal;
			Vector3 posOnNecklace = (Vector3) (GetChainPosition(ratio));
			posOnNecklace.z = m_Chain.transform.position.z + BEAD_Z_DEPTH;
			switch (bead.m_VerticalAlignment)
			{
				case Bead.eBeadAlignment.Top:
				{
					// Top alignment shifts the bead down half its height along the normal, so its
					// top edge rests on the curve. Alignments not listed here keep the previous
					// position.
					bead.transform.position = posOnNecklace + bead.transform.up * -bead.Height()/2;
					break;
				}
				case Bead.eBeadAlignment.Center:
				{
					bead.transform.position = posOnNecklace;
					break;
				}
			}
		}
	}

	private void SetBeadGoalRatio(Bead bead)
	{
		bead.Speed = BEAD_MOVING_SPEED;
		bead.GoalRatioOnNecklace = GetBeadRatio(bead);
	}

	/// <summary>
	/// Get the bead ratio [0.00, 1.00] on the necklace based on it's position on the chain and of the alignment of the necklace
	/// </summary>
	/// <param name="bead">the bead in question</param>
	private float GetBeadRatio(Bead bead)
	{
		float beadPosition = GetBeadPosition(bead);
		switch (m_Chain.m_Alignment)
		{
		default:
		{
			// beadPosition is the world distance from the row's start to the bead's center.
			// Example: three beads of width 10 on a chain of length 200 give a total width of 30.
			// A centered row puts the first bead at 0.5 + (5 - 15)/200 = 0.45. Left alignment
			// gives min + 5/200, and right alignment gives max - 25/200.
			return 0.5f + (beadPosition - GetNecklaceLength(0, m_Beads.Count) / 2) / GetChainLength();
		}
		case Chain.eAlignment.LEFT_OR_TOP:
		{
			return m_Chain.m_MinRatio + beadPosition / GetChainLength();
		}
		case Chain.eAlignment.RIGHT_OR_BOTTOM:
		{
			return m_Chain.m_MaxRatio - (GetNecklaceLength(0, m_Beads.Count) - beadPosition) / GetChainLength();
		}
		}
	}

	private float GetNecklaceLength(int startIndex, int endIndexExclusive)
	{
		List<Bead> beads = m_Beads.ToList<Bead>();

		float length = 0.0f;
		for (int i = startIndex; i < endIndexExclusive; i++)
		{
			length += beads[i].Width();
		}
		return length;
	}

	/// <summary>
	/// Returns the position of a ratio [0.00, 1.00] point along the chain provided
	/// </summary>
	private Vector2 GetChainPosition(float ratio)
	{
		return (Vector2) (m_Chain.m_Bezier.PositionOnBezier(ratio));
	}

	/// <summary>
	/// Gets the length of the chain
	/// </summary>
	private float GetChainLength()
	{
		return m_Chain.m_Bezier.Length;
	}

	private float GetBeadPosition(Bead bead)
	{
		float position = 0.0f;
		foreach (Bead b in m_Beads)
		{
			if (b == bead)
			{
				// Full widths of the earlier beads plus half of this bead's width give its center.
				// A bead not in the list gets the whole row width.
				position += b.Width()/2;
			}
			else
			{
				position += b.Width();
			}

			if (b == bead)
			{
				break;
			}
		}
		return position;
	}

	private void InsertEmptyBead(int index, Bead beadInserted, bool touchLeft)
	{
		if (m_EmptySpaceBead == null)
		{
			Object loadedEmptyBeadPrefab = Resources.Load(EMPTY_BEAD_PREFAB_PATH);
			if (loadedEmptyBeadPrefab != null)
			{
				m_EmptySpaceBead = (Instantiate(loadedEmptyBeadPrefab) as GameObject).GetComponent<Bead>();
				m_EmptySpaceBead.transform.parent = transform;
			}
		}

		Vector3 size = (m_EmptySpaceBead.collider as BoxCollider).size;
		size.x = beadInserted.Width();
		size.y = beadInserted.Height();
		
		(m_EmptySpaceBead.collider as BoxCollider).size = size;

		// Captured before inserting, because Find returns the first match and would return the new
		// node if it lies earlier.
		LinkedListNode<Bead> oldPosition = m_Beads.Find(m_EmptySpaceBead);

		if (touchLeft)
		{
			// Inserting before removing the old slot keeps the index valid, since it was computed
			// with the placeholder still in the list.
			m_Beads.AddBefore(m_Beads.Find(m_Beads.ElementAt(index)), m_EmptySpaceBead);
		}
		else
		{
			m_Beads.AddAfter(m_Beads.Find(m_Beads.ElementAt(index)), m_EmptySpaceBead);
		}

		if (oldPosition != null)
		{
			m_Beads.Remove(oldPosition);
		}
		
		SetBeadOnNecklaceWithoutAnimation(m_EmptySpaceBead);
	}

	private void InstantiateChain(string id)
	{
		if(string.IsNullOrEmpty(id))
		{
			Debug.LogWarning("No chain ID specified for chain resource loading");
			return;
		}

		// On a missing id or prefab, only a warning is logged and m_Chain is left as it was.
		Object loadedChainPrefab = Resources.Load(string.Format(CHAIN_PREFAB_PATH, id));
		if (loadedChainPrefab != null)
		{
			m_Chain = (Instantiate(loadedChainPrefab) as GameObject).GetComponent<Chain>();
			m_Chain.transform.parent = transform;
			m_Chain.transform.localPosition = Vector3.zero;
		}
		else
		{
			Debug.LogWarning("Could not find the chain " + id + " in resources");
		}
	}

	private void SetBeadsGoalRatio()
	{
		foreach (Bead bead in m_Beads)
		{
			SetBeadGoalRatio(bead);
		}
	}

	private void DestroyEmptyBead()
	{
		if (m_EmptySpaceBead != null)
		{
			if (m_Beads.Contains(m_EmptySpaceBead))
			{
				m_Beads.Remove(m_EmptySpaceBead);
			}
			Destroy(m_EmptySpaceBead.gameObject);
			m_EmptySpaceBead = null;
		}
	}
	
	private void GetExtents(ref float widthMaxValue, ref float widthMinValue, ref float heightMaxValue, ref float heightMinValue)
	{
		widthMaxValue = m_Chain.m_ChainSprite.renderer.bounds.max.x;
		widthMinValue = m_Chain.m_ChainSprite.renderer.bounds.min.x;
		heightMaxValue = m_Chain.m_ChainSprite.renderer.bounds.max.y;
		heightMinValue = m_Chain.m_ChainSprite.renderer.bounds.min.y;
		foreach(Bead bead in m_Beads)
		{
			if (bead.renderer.bounds.max.x > widthMaxValue)
			{
				widthMaxValue = bead.renderer.bounds.max.x;
			}
			if (bead.renderer.bounds.min.x < widthMinValue)
			{
				widthMinValue = bead.renderer.bounds.min.x;
			}
			if (bead.renderer.bounds.max.y > heightMaxValue)
			{
				heightMaxValue = bead.renderer.bounds.max.y;
			}
			if (bead.renderer.bounds.min.y < heightMinValue)
			{
				heightMinValue = bead.renderer.bounds.min.y;
			}
		}
	}

	private void PlayNewBeadVO(Bead bead)
	{
		if (bead.IsNewBead)
		{
			m_NumBeadsAddedForVOPrompt++;

			// Counts each new bead once (IsNewBead is cleared) and wraps to 0 after every fifth.
			if (m_NumBeadsAddedForVOPrompt >= NUM_BEADS_ADDED_FOR_VO_PROMPT)
			{
				m_NumBeadsAddedForVOPrompt = 0;
			}

			bead.IsNewBead = false;
		}
	}
	
	private float GetClosestRatio(Bead bead)
	{
		float closestRatio = m_Chain.m_Bezier.ClosestRatioOnBezier(bead.transform.position);
		// Clamps to [min + w/L, max - w/L]. Example: min 0.1, max 0.9, w 100 and L 1000 keep the
		// ratio within [0.2, 0.8].
		if (closestRatio < m_Chain.m_MinRatio + m_BiggestBeadWidth / GetChainLength())
		{
			closestRatio = m_Chain.m_MinRatio + m_BiggestBeadWidth / GetChainLength();
		}
		else if (closestRatio > m_Chain.m_MaxRatio - m_BiggestBeadWidth / GetChainLength())
		{
			closestRatio = m_Chain.m_MaxRatio - m_BiggestBeadWidth / GetChainLength();
		}
		return closestRatio;
	}

	private bool CanAddOnTheRight()
	{
	    if (m_Beads.Count > 0)
	    {
	        // Asks whether the last bead plus a biggest-bead width would pass the max ratio; an
	        // empty row always has room.
	        return (!IsBeadExceedingRight(m_Beads.Last.Value, m_BiggestBeadWidth));
	    }
	    return true;
	}

	private bool CanAddOnTheLeft()
	{
	    if (m_Beads.Count > 0)
	    {
	        return (!IsBeadExceedingLeft(m_Beads.First.Value, m_BiggestBeadWidth));
	    }
	    return true;
	}
	
	private void AutoDeleteExcessBeads(Bead lastBeadAdded)
	{
		// Iterates a copy because RemoveBead changes m_Beads during the loop.
		List<Bead> toDelete = new List<Bead>(m_Beads);
		foreach (Bead bead in toDelete)
		{
			if (IsBeadExceedingLeft(bead) || IsBeadExceedingRight(bead))
			{
				// The bead just added is never deleted, even if it overflows.
				if (bead != lastBeadAdded)
				{
					RemoveBead(bead);					

					if(m_Puff != null)
					{
						Destroy(m_Puff.gameObject);
						m_Puff = null;
					}

					// Only one puff is kept; the previous one is destroyed first.
					m_Puff = GameAssetLoader.LoadAssetItem<Puff>("Puff", "GameItems/Necklace/");
					m_Puff.transform.position = new Vector3(bead.transform.position.x, bead.transform.position.y, bead.transform.position.z - 10);
					// Goals are recomputed at once, so later beads in the loop are checked against
					// the shrunken row.
					SetBeadsGoalRatio();
					Destroy(bead.gameObject);
					NotifyObservers(eBeadEvents.DELETED);
				}
			}
		}
	}

	private bool IsBeadExceedingLeft(Bead bead, float newBeadToAddWidth = 0f)
	{
		// Compares the bead's left edge, including any extra width, against the min ratio, with
		// 1e-5 tolerance for float error. Example: goal 0.12, width 20 and L 200 give an edge at
		// 0.07, which exceeds a min of 0.1.
		return m_Chain.m_MinRatio - (bead.GoalRatioOnNecklace - (bead.Width()/2 + newBeadToAddWidth) / GetChainLength()) > 0.00001f;
	}
	
	private bool IsBeadExceedingRight(Bead bead, float newBeadToAddWidth = 0f)
	{
		return bead.GoalRatioOnNecklace + (bead.Width()/2 + newBeadToAddWidth) / GetChainLength() - m_Chain.m_MaxRatio > 0.00001f;
	}

	/// <summary>
	/// Checks if the index of the empty bead has changed since the last time this was called.
	/// Notifies observers when the index changed, for ui sfx.
	/// </summary>
	private void CheckForNewShift()
	{
		int indexOfBead = m_Beads.ToList<Bead>().IndexOf(m_EmptySpaceBead);
		
		if (indexOfBead != m_LastEmptyBeadIndex)
		{
			// Notifies when the placeholder leaves or enters an interior slot, or when it is
			// removed after sitting in the last slot.
			if ((m_LastEmptyBeadIndex > 0 && m_LastEmptyBeadIndex < m_Beads.Count - 1)
				|| (indexOfBead > 0 && indexOfBead < m_Beads.Count - 1)
				|| (m_LastEmptyBeadIndex == m_Beads.Count - 1 && indexOfBead == -1))
			{
				NotifyObservers(eBeadEvents.SHIFTED);
			}
			
			m_LastEmptyBeadIndex = indexOfBead;
		}
	}
	#endregion
}
