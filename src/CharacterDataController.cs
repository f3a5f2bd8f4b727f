/*
 * Holds the appearance choices set on this component in the editor and packs them into a
 * string-keyed dictionary through RetrieveCharacterProperties, where the hair colour is derived
 * from the character type. On Start it asks AchievementManager for the next incomplete achievement
 * of this character type and uses the answer to set the state of the linked reward item.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is responsible for creating the data for a character
/// </summary>
public class CharacterDataController : MonoBehaviour
{
	public RalvovikCharacter.eFaceTypes m_FaceType;
	public RalvovikCharacter.eCharacterType m_CharacterType;
	public RalvovikCharacter.eSkinType m_SkinType;
	public HairCustomizationComponent.eHairType m_HairType;
	public RalvovikCharacter.eBottomType m_BottomType;
	public RalvovikCharacter.eBustType m_BustType;
	/// <summary>
	/// An empty or null value means the character starts without wings, and
	/// RetrieveCharacterProperties then leaves out the wings key.
	/// </summary>
	public string m_StartingWings = string.Empty;
	public CharacterSelectionRewardItem m_RewardContainer;
	
	/// <summary>
	/// The channels are Unity colour values from 0 to 1, and only GetHairColor reads them.
	/// </summary>
	public static readonly Color BLOND_HAIR_COLOR = new Color(0.98039216f, 0.90588236f, 0.7529412f, 1f);
	public static readonly Color BROWN_HAIR_COLOR = new Color(0.39607844f, 0.24313726f, 0.08235294f, 1f);
	public static readonly Color BLACK_HAIR_COLOR = new Color(0.17254902f, 0.18431373f, 0.19607843f, 1f);
	public static readonly Color LATINA_HAIR_COLOR = new Color(0.5411765f, 0.31764707f, 0.24705882f, 1f);
	public static readonly Color RED_HAIR_COLOR = new Color(0.84705883f, 0.5019608f, 0.21568628f, 1f);
	public static readonly Color FAIRY_HAIR_COLOR = new Color(0.8f, 0.3372549f, 0.7490196f, 1f);

	protected virtual void Start()
	{
		FindIncompleteAchievement();
	}

	/// <summary>
	/// Builds a new dictionary on each call, with enum values boxed as objects; readers must allow
	/// for "WingsOnCharacter" being absent when m_StartingWings is empty.
	/// </summary>
	public virtual Dictionary<string, object> RetrieveCharacterProperties()
	{
		var data = new Dictionary<string, object>();
		data.Add("FaceType", m_FaceType);
		data.Add("CharacterType", m_CharacterType);
		// The hair colour depends on m_CharacterType, not on m_HairType; for example LATINA gives
		// LATINA_HAIR_COLOR whatever hair style is set.
		data.Add("HairColor", GetHairColor(m_CharacterType));
		data.Add("SkinType", m_SkinType);
        data.Add("HairStyle", m_HairType);
		data.Add("BustType", m_BustType);

		if (!string.IsNullOrEmpty(m_StartingWings))
		{
			data.Add("WingsOnCharacter", m_StartingWings);
		}

		data.Add("BottomType", m_BottomType);
		return data;
	}

	protected Color GetHairColor(RalvovikCharacter.eCharacterType characterType)
	{
		var hairColor = Color.white;

		// Every branch overwrites the white start value, so white is never returned; any type
		// other than the five listed, such as a new enum value, falls to blond.
		switch (characterType)
		{
			case RalvovikCharacter.eCharacterType.ASIAN:
				hairColor = BLACK_HAIR_COLOR;
				break;
			case RalvovikCharacter.eCharacterType.AFRO_AMERICAN:
				hairColor = BROWN_HAIR_COLOR;
				break;
			case RalvovikCharacter.eCharacterType.FAIRY:
				hairColor = FAIRY_HAIR_COLOR;
				break;
			case RalvovikCharacter.eCharacterType.MERMAID:
				hairColor = RED_HAIR_COLOR;
				break;
			case RalvovikCharacter.eCharacterType.LATINA:
				hairColor = LATINA_HAIR_COLOR;
				break;
			default:
				hairColor = BLOND_HAIR_COLOR;
				break;
		}

		return hairColor;
	}

	/// <summary>
	/// The character type enum name is converted to an asset name before the lookup. A found
	/// achievement turns the reward item into the closed next gift, while none found makes it
	/// re-read its own completion state; Start ignores the return value.
	/// </summary>
	private Achievement FindIncompleteAchievement()
	{
		var characterName = GameEnums.EnumToAssetName(this.m_CharacterType.ToString());
		var achievement = AchievementManager.Instance.FindNextIncompleteAchievement(characterName);

		if (m_RewardContainer != null)
		{
			if (achievement != null)
			{
				this.m_RewardContainer.SetAsNextReward();
			}
			else
			{
				this.m_RewardContainer.UpdateRewardState();
			}
		}

		return achievement;
	}
}
