/*
 * Character variant whose CopyTo pushes its parts into another character without calling the base
 * CopyTo, so only the part-by-part copy runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NecklaceCharacterBase : CharacterBase
{
	public NecklaceController m_NecklaceController;

	protected override void CopyTo(string copyTo, string copyType)
	{
		CharacterBase characterBase = StepManager.Instance.LoadPersistentObject(copyTo) as CharacterBase;
		if (characterBase != null && characterBase.CharacterParts.ContainsKey(copyType) && m_CharacterParts.ContainsKey(copyType))
		{
			List<StepComponent> targetParts = characterBase.CharacterParts[copyType];
			List<StepComponent> sourceParts = m_CharacterParts[copyType];
			// Pairwise copy on equal counts. When the target has more parts, every target takes
			// sourceParts[0]. With more source parts nothing is copied.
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
