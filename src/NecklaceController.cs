/*
 * Routes bead drag-and-drop among a list of necklaces it observes: beads report their drag state,
 * the necklace whose curve is nearest opens a gap during a drag, and on release the bead is
 * inserted there or destroyed if it is outside every safe zone. Necklace notices about slides,
 * shifts and deletions become sounds, re-raised events and a full or not-full state that observers
 * use for the tray.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NecklaceController : SubjectObserver
{
	public enum eNecklaceEvents
	{
		SLIDE_STARTED,
		SLIDE_ENDED,
		NEW,
		DELETED
	}

	public enum eNecklaceState
	{
		FULL,
		NOT_FULL
	}

	private const string BEAD_SLIDE_SFX_PATH = "Ralvovik_InGame_SFX_BeadSlide";

	private const string BEAD_SLIDE_END_SFX_PATH = "Ralvovik_InGame_SFX_BeadSlide_End";

	private const string BEAD_REMOVE_END_SFX_PATH = "Ralvovik_InGame_SFX_NecklaceDeleted";

	private readonly string[] BEAD_SWITCHED_SFX_PATHS = new string[5]
	{
		"Ralvovik_InGame_SFX_MovingItemsAround_Random_01",
		"Ralvovik_InGame_SFX_MovingItemsAround_Random_02",
		"Ralvovik_InGame_SFX_MovingItemsAround_Random_03",
		"Ralvovik_InGame_SFX_MovingItemsAround_Random_04",
		"Ralvovik_InGame_SFX_MovingItemsAround_Random_05"
	};

	private readonly string[] BEAD_PLACED_SFX_PATHS = new string[3]
	{
		"Ralvovik_InGame_SFX_BeadPlaced_1",
		"Ralvovik_InGame_SFX_BeadPlaced_2",
		"Ralvovik_InGame_SFX_BeadPlaced_3"
	};

	public List<Transform> m_NecklaceAnchor = new List<Transform>();

	private List<Necklace> m_Necklaces = new List<Necklace>();

	public List<Necklace> Necklaces
	{
		get
		{
			return m_Necklaces;
		}
	}

	/// <summary>
	/// The Contains guard keeps each necklace listed and observed once, so adding a duplicate does
	/// nothing.
	/// </summary>
	public void AddNecklace(Necklace necklace)
	{
		if (!m_Necklaces.Contains(necklace))
		{
			m_Necklaces.Add(necklace);
			necklace.RegisterObserver(this);
		}
	}

	public void RemoveNecklace(Necklace necklace)
	{
		if (m_Necklaces.Contains(necklace))
		{
			m_Necklaces.Remove(necklace);
			necklace.UnregisterObserver(this);
		}
	}

	public void AddBead(Bead bead)
	{
		bool added = false;
		// The loop body runs at most once: the bead goes to the first necklace in the list,
		// unshifted. With an empty list the bead is unregistered and destroyed instead.
		foreach (Necklace necklace in m_Necklaces)
		{
			AdjustBeadSize(bead);
			necklace.AddBead(bead, false);
			added = true;
			break;
		}
		if (!added)
		{
			bead.UnregisterObserver(this);
			UnityEngine.Object.Destroy(bead.gameObject);
		}
	}

	/// <summary>
	/// Bead state changes are acted on only for enabled beads whose notice carries a "State" entry;
	/// every other bead notice just resets the bead's scale.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (subject is Bead)
		{
			Bead bead = (Bead)subject;
			AdjustBeadSize(bead);
			if (args is Dictionary<string, object> && bead.IsEnabled)
			{
				Dictionary<string, object> dictionary = (Dictionary<string, object>)args;
				if (dictionary.ContainsKey("State"))
				{
					// The entry is unboxed as an int before it is read as a bead state.
					Bead.eBeadState eBeadState = (Bead.eBeadState)(int)dictionary["State"];
					// Closest means the smallest distance from the bead to a point on a necklace's
					// Bezier curve, not to the necklace's origin.
					Necklace necklace = FindClosestNecklace(bead.transform.position);
					if (eBeadState == Bead.eBeadState.DRAGGING)
					{
						bead.ClosestNecklace = necklace;
						// While dragging, the bead belongs to no necklace: on each drag notice it
						// is pulled from all of them before any gap opens.
						foreach (Necklace eachNecklace in m_Necklaces)
						{
							eachNecklace.RemoveBead(bead);
						}
						bool openingMade = false;
						if (necklace.IsInSafeZone(bead.transform.position))
						{
							necklace.ShiftBeadsAtClosestOpening(bead);
							openingMade = true;
						}
						// For example, with necklaces A and B and the bead in A's safe zone, only
						// B clears its shift; outside every safe zone, both clear.
						foreach (Necklace eachNecklace in m_Necklaces)
						{
							if (!openingMade || eachNecklace != necklace)
							{
								eachNecklace.RemoveShift();
							}
						}
					}
					else if (eBeadState == Bead.eBeadState.ENDING_DRAG && necklace.IsInSafeZone(bead.transform.position) && !necklace.Beads.Contains(bead))
					{
						// Reached only on release inside the closest necklace's safe zone, when
						// that necklace does not already hold the bead.
						if (bead.IsNewBead)
						{
							NotifyObservers(eNecklaceEvents.NEW);
							AudioManager.Instance.PlaySFX(BEAD_PLACED_SFX_PATHS[UnityEngine.Random.Range(0, BEAD_PLACED_SFX_PATHS.Length)], false, 0f);
						}
						// An empty necklace takes the bead through AddBead; otherwise InsertBead
						// places it among the existing beads.
						if (necklace.Beads.Count > 0)
						{
							necklace.InsertBead(bead);
						}
						else
						{
							necklace.AddBead(bead, true);
						}
					}
					// Every necklace whose safe zone the drop missed loses the bead.
					if (eBeadState == Bead.eBeadState.ENDING_DRAG)
					{
						bool inAnySafeZone = false;
						foreach (Necklace eachNecklace in m_Necklaces)
						{
							if (!eachNecklace.IsInSafeZone(bead.transform.position))
							{
								eachNecklace.RemoveBead(bead);
							}
							else
							{
								inAnySafeZone = true;
							}
						}
						// Outside all safe zones the bead is destroyed with one puff at the drop point
						// and reported as deleted.
						if (!inAnySafeZone)
						{
							Puff puff = GameAssetLoader.LoadAssetItem<Puff>("Puff", "GameItems/Necklace/");
							puff.transform.position = bead.transform.position;
							UnityEngine.Object.Destroy(bead.gameObject);
							AudioManager.Instance.PlaySFX("Ralvovik_InGame_SFX_NecklaceDeleted", false, 0f);
							NotifyObservers(eNecklaceEvents.DELETED);
						}
					}
				}
			}
		}
		else if (subject is Necklace)
		{
			if (args is Necklace.eBeadSlide)
			{
				Necklace.eBeadSlide eBeadSlide = (Necklace.eBeadSlide)(int)args;
				if (eBeadSlide == Necklace.eBeadSlide.STARTED)
				{
					NotifyObservers(eNecklaceEvents.SLIDE_STARTED);
					AudioManager.Instance.PlaySFX("Ralvovik_InGame_SFX_BeadSlide", false, 0f);
				}
				else if (eBeadSlide == Necklace.eBeadSlide.ENDED)
				{
					NotifyObservers(eNecklaceEvents.SLIDE_ENDED);
					AudioManager.Instance.PlaySFX("Ralvovik_InGame_SFX_BeadSlide_End", false, 0f);
				}
			}
			else if (args is Necklace.eBeadEvents)
			{
				// A shift only plays a random move clip, and a deletion is re-raised. Either one,
				// like any other bead event, then falls through to the full-tray check.
				if ((Necklace.eBeadEvents)(int)args == Necklace.eBeadEvents.DELETED)
				{
					NotifyObservers(eNecklaceEvents.DELETED);
				}
				else if ((Necklace.eBeadEvents)(int)args == Necklace.eBeadEvents.SHIFTED)
				{
					AudioManager.Instance.PlaySFX(BEAD_SWITCHED_SFX_PATHS[UnityEngine.Random.Range(0, BEAD_SWITCHED_SFX_PATHS.Length)], false, 0f);
				}
				OpenOrCloseTray();
			}
		}
	}

	/// <summary>
	/// Returns null when no necklaces are listed. Because the comparison is strict, the first
	/// necklace in the list wins on equal distances.
	/// </summary>
	private Necklace FindClosestNecklace(Vector2 position)
	{
		Necklace result = null;
		float closestDistance = float.MaxValue;
		foreach (Necklace necklace in m_Necklaces)
		{
			float distance = Vector2.Distance(position, necklace.Chain.m_Bezier.ClosestPointOnBezier(position));
			if (distance < closestDistance)
			{
				closestDistance = distance;
				result = necklace;
			}
		}
		return result;
	}

	private void OpenOrCloseTray()
	{
		// Starting from Count > 0 makes an empty necklace list report NOT_FULL.
		bool allFull = m_Necklaces.Count > 0;
		foreach (Necklace necklace in m_Necklaces)
		{
			if (!necklace.NecklaceFull)
			{
				allFull = false;
				break;
			}
		}
		if (allFull)
		{
			NotifyObservers(eNecklaceState.FULL);
		}
		else
		{
			NotifyObservers(eNecklaceState.NOT_FULL);
		}
	}

	private void AdjustBeadSize(Bead bead)
	{
		bead.transform.localScale = Vector3.one;
	}
}
