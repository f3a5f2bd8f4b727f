using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character whose CopyTo skips the base StepItem call and only copies the matching parts.
/// </summary>
public class NecklaceCharacterBase : CharacterBase
{
	public NecklaceController m_NecklaceController;

	protected override void CopyTo(string copyTo, string copyType)
	{
		CharacterBase characterBase = StepManager.Instance.LoadPersistentObject(copyTo) as CharacterBase;
		if (characterBase != null && characterBase.CharacterParts.ContainsKey(copyType))
		{
			List<StepComponent> list = characterBase.CharacterParts[copyType];
			List<StepComponent> list2 = m_CharacterParts[copyType];
			if (list.Count == list2.Count)
			{
				for (int i = 0; i < list.Count && i < list2.Count; i++)
				{
					list[i].Copy(list2[i]);
				}
			}
			else if (list.Count > list2.Count)
			{
				for (int j = 0; j < list.Count; j++)
				{
					list[j].Copy(list2[0]);
				}
			}
		}
		else
		{
			Debug.LogError("Could not retrieve the characterPart named : " + copyType);
		}
	}
}
