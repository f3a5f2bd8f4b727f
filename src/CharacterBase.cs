/*
 * Groups a character's StepComponent children by ID and copies component state between two
 * characters one part ID at a time. RefreshComponentList fills the grouping, so it has to run on
 * both characters before Copy or CopyTo can find a part. The other character is fetched by key
 * through StepManager.Instance.LoadPersistentObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBase : StepItem
{
	/// <summary>
	/// Key is a component's ID. Several components may share one ID and are kept in hierarchy
	/// order.
	/// </summary>
	protected Dictionary<string, List<StepComponent>> m_CharacterParts = new Dictionary<string, List<StepComponent>>();

	public Dictionary<string, List<StepComponent>> CharacterParts
	{
		get
		{
			return m_CharacterParts;
		}
	}

	public virtual void RefreshComponentList()
	{
		// Rebuilds from scratch, including inactive children, and calls Init on each component as
		// it is grouped.
		m_CharacterParts.Clear();
		StepComponent[] componentsInChildren = GetComponentsInChildren<StepComponent>(true);
		foreach (StepComponent stepComponent in componentsInChildren)
		{
			if (m_CharacterParts.ContainsKey(stepComponent.ID))
			{
				m_CharacterParts[stepComponent.ID].Add(stepComponent);
			}
			else
			{
				m_CharacterParts.Add(stepComponent.ID, new List<StepComponent> { stepComponent });
			}
			stepComponent.Init();
		}
	}

	public virtual void SetCustomization(Dictionary<string, object> characterParameters)
	{
	}

	protected override void Copy(string copyFrom, string copyType)
	{
		base.Copy(copyFrom, copyType);
		CharacterBase characterBase = StepManager.Instance.LoadPersistentObject(copyFrom) as CharacterBase;
		if (characterBase != null && characterBase.CharacterParts.ContainsKey(copyType) && m_CharacterParts.ContainsKey(copyType))
		{
			List<StepComponent> sourceParts = characterBase.CharacterParts[copyType];
			List<StepComponent> targetParts = m_CharacterParts[copyType];
			// Equal counts copy pairwise by index. A smaller source copies its first part into
			// every target, e.g. 1 source and 3 targets gives three copies of source[0]. A larger
			// source copies nothing and logs nothing.
			if (sourceParts.Count == targetParts.Count)
			{
				for (int i = 0; i < sourceParts.Count && i < targetParts.Count; i++)
				{
					targetParts[i].Copy(sourceParts[i]);
				}
			}
			else if (sourceParts.Count < targetParts.Count)
			{
				for (int j = 0; j < targetParts.Count; j++)
				{
					targetParts[j].Copy(sourceParts[0]);
				}
			}
		}
		else
		{
			// Reached when the loaded object is not a CharacterBase or either side lacks the part
			// ID.
			Debug.LogError("Could not retrieve the characterPart named : " + copyType);
		}
	}

	protected override void CopyTo(string copyTo, string copyType)
	{
		base.Copy(copyTo, copyType);
		CharacterBase characterBase = StepManager.Instance.LoadPersistentObject(copyTo) as CharacterBase;
		if (characterBase != null && characterBase.CharacterParts.ContainsKey(copyType) && m_CharacterParts.ContainsKey(copyType))
		{
			List<StepComponent> targetParts = characterBase.CharacterParts[copyType];
			// Same matching as Copy with the roles swapped: this character's parts are written
			// into the other one's.
			List<StepComponent> sourceParts = m_CharacterParts[copyType];
			if (targetParts.Count == sourceParts.Count)
			{
				for (int i = 0; i < targetParts.Count && i < sourceParts.Count; i++)
				{
					targetParts[i].Copy(sourceParts[i]);
				}
			}
			else if (targetParts.Count > sourceParts.Count)
			{
				for (int j = 0; j < targetParts.Count; j++)
				{
					targetParts[j].Copy(sourceParts[0]);
				}
			}
		}
		else
		{
			Debug.LogError("Could not retrieve the characterPart named : " + copyType);
		}
	}
}
