/*
 * Builds a customizable character look from a parameter dictionary: face, arm pose, bottom, hair,
 * wings and skin tone. SetCustomization reads each value and calls the matching setter, which
 * loads prefabs through GameAssetLoader and parents them under the head or arm anchor. The chosen
 * enums are kept in private fields so RestoreSkin and RestoreBust can reapply them later. Skin
 * tone is applied last because it tints the head and arm objects that the earlier setters create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelraTia.Extensions;
using UnityEngine;

public class RalvovikCharacter : CharacterBase
{
	public enum eFaceTypes
	{
		STANDARD,
		ASIAN,
		AFROAMERICAN,
		LATINA,
		FAIRY
	}

	public enum eSkinType
	{
		WHITE,
		BROWN,
		ASIAN,
		LATINA
	}

	public enum eBottomType
	{
		SHOES,
		TAIL
	}

	public enum eBustType
	{
		STANDARD,
		POSE1,
		POSE2,
		POSE3,
		POSE4
	}

	public enum eCharacterType
	{
		STANDARD,
		ASIAN,
		AFRO_AMERICAN,
		MERMAID,
		FAIRY,
		LATINA,
		UNICORN
	}

	/// <summary>
	/// The dictionary keys read in SetCustomization match these values, e.g. "FaceType" and
	/// "WingsOnCharacter".
	/// </summary>
	public const string SKIN_TYPE_KEY = "SkinType";

	public const string START_DRESS_KEY = "DressType";

	public const string FACE_TYPE_KEY = "FaceType";

	public const string HAIR_STYLE_KEY = "HairStyle";

	public const string BOTTOM_TYPE_KEY = "BottomType";

	public const string WINGS_ON_CHARACTER_KEY = "WingsOnCharacter";

	public const string BUST_TYPE_KEY = "BustType";

	public const string FACE_SHAPE_KEY = "FaceShape";

	protected const string MERMAID_TAIL_PREFAB_PATH = "GameItems/Bottom/";

	protected const string WINGS_PREFAB_PATH = "GameItems/Wings";

	protected const string LIPS_MASKS_PREFAB_PATH = "Textures/Masks/Lips/";

	protected const string FACE_SHAPE_PREFAB_PATH = "GameItems/FaceShapes/";

	public HairCustomizationComponent m_HairComponent;

	public BottomSelectionStepComponent m_BottomSelectionComponent;

	public SelectionStepComponent m_WingSelectionComponent;

	public SkinColorableSelection m_ArmObject;

	public Transform m_HeadAnchor;

	public Transform m_ArmAnchor;

	public static readonly Color BROWN_SKIN_COLOR = new Color(0.7137255f, 0.5019608f, 0.34901962f, 1f);

	public static readonly Color WHITE_SKIN_COLOR = new Color(0.93333334f, 0.7294118f, 0.60784316f, 1f);

	public static readonly Color LATINA_SKIN_COLOR = new Color(0.8980392f, 0.6901961f, 0.6f, 1f);

	public static readonly Color ASIAN_SKIN_COLOR = new Color(0.9490196f, 0.7764706f, 0.654902f, 1f);

	public static readonly Color BROWN_SKIN_OUTLINE_COLOR = new Color(0.5137255f, 0.29411766f, 0.20392157f, 1f);

	public static readonly Color WHITE_SKIN_OUTLINE_COLOR = new Color(0.68235296f, 0.44313726f, 0.36862746f, 1f);

	public static readonly Color LATINA_SKIN_OUTLINE_COLOR = new Color(0.60784316f, 0.37254903f, 0.2784314f, 1f);

	public static readonly Color ASIAN_SKIN_OUTLINE_COLOR = new Color(0.6627451f, 0.43137255f, 0.3529412f, 1f);

	public static readonly Vector3 ASIAN_LIP_POSITION = new Vector3(-3.7217f, -198.01f, -5f);

	public static readonly Vector3 BROWN_LIP_POSITION = new Vector3(-3.7217f, -164.4f, -5f);

	public static readonly Vector3 LATINA_LIP_POSITION = new Vector3(1.6564f, -185.91f, -5f);

	public static readonly Vector3 FAIRY_LIP_POSITION = new Vector3(3.00096f, -189.94f, -5f);

	/// <summary>
	/// Kept from SetCustomization; SetHairType reads the CharacterType entry from it.
	/// </summary>
	protected Dictionary<string, object> m_CharacterParameters;

	public string m_ArmPrefabPath = string.Empty;

	/// <summary>
	/// Subfolder under GameItems/FaceShapes/ that picks a face-shape set; empty means faces load
	/// straight from that folder.
	/// </summary>
	public string m_FaceShapeSuffix = string.Empty;

	public string m_HairPrefabPath = string.Empty;

	public List<BudgeSprite> m_SkinElements = new List<BudgeSprite>();

	public List<BudgeSprite> m_SkinOutLineElements = new List<BudgeSprite>();

	/// <summary>
	/// Current head instance, destroyed and replaced on every SetFaceType call that has a head
	/// anchor.
	/// </summary>
	protected SkinColorableSelection m_Head;

	/// <summary>
	/// These fields start at each enum's first member, so Restore calls made before any
	/// customization apply STANDARD bust and WHITE skin.
	/// </summary>
	private eFaceTypes m_FaceType;

	private eBustType m_BustType;

	private eSkinType m_SkinType;

	private eBottomType m_BottomType;

	private HairCustomizationComponent.eHairType m_HairType;

	private string m_WingsType;

	public override void SetCustomization(Dictionary<string, object> characterParameters)
	{
		base.SetCustomization(characterParameters);
		m_CharacterParameters = characterParameters;
		if (characterParameters != null)
		{
			// Order matters: face and bust replace m_Head and m_ArmObject, and SetSkinTone, run
			// last, colors those new objects.
			m_FaceType = characterParameters.GetOrDefault<eFaceTypes>("FaceType");
			SetFaceType(m_FaceType);
			m_BustType = characterParameters.GetOrDefault<eBustType>("BustType");
			SetBustType(m_BustType);
			m_BottomType = characterParameters.GetOrDefault<eBottomType>("BottomType");
			SetBottomType(m_BottomType);
			m_HairType = characterParameters.GetOrDefault<HairCustomizationComponent.eHairType>("HairStyle");
			SetHairType(m_HairType);
			// Wings come as a string naming the prefab, not an enum. A null or empty value leaves
			// the wings unchanged.
			m_WingsType = characterParameters.GetOrNull<string>("WingsOnCharacter");
			SetWingsComponent(m_WingsType);
			m_SkinType = characterParameters.GetOrDefault<eSkinType>("SkinType");
			SetSkinTone(m_SkinType);
		}
	}

	public void DisableColoringComponents()
	{
		// Passing true includes inactive children, so components that are already hidden are also
		// marked not visible on start.
		ColoringStepComponent[] componentsInChildren = GetComponentsInChildren<ColoringStepComponent>(true);
		foreach (ColoringStepComponent coloringStepComponent in componentsInChildren)
		{
			coloringStepComponent.VisibleOnStart = false;
			coloringStepComponent.gameObject.SetActive(false);
		}
	}

	public void SetBustType(eBustType type)
	{
		// Needs an existing arm object and a prefab path; without either the bust pose is not
		// changed.
		if (!(m_ArmObject != null) || string.IsNullOrEmpty(m_ArmPrefabPath))
		{
			return;
		}
		// The asset name is "Arms_" followed by the enum name converted by
		// GameEnums.EnumToAssetName, loaded from m_ArmPrefabPath.
		string path = "Arms_" + GameEnums.EnumToAssetName(type.ToString());
		SkinColorableSelection skinColorableSelection = GameAssetLoader.LoadAssetItem<SkinColorableSelection>(path, m_ArmPrefabPath);
		if (skinColorableSelection != null)
		{
			skinColorableSelection.transform.parent = m_ArmAnchor;
			skinColorableSelection.transform.localPosition = Vector3.zero;
			skinColorableSelection.transform.localScale = Vector3.one;
			// The old arm is destroyed only after a new one has loaded, so a failed load keeps the
			// current arm.
			if (m_ArmObject != null)
			{
				UnityEngine.Object.Destroy(m_ArmObject.gameObject);
			}
			m_ArmObject = skinColorableSelection;
		}
	}

	public void SetHairType(HairCustomizationComponent.eHairType type)
	{
		if (m_HairComponent)
		{
			// Hair also needs the character type, and with no CharacterType entry the hair is left
			// unchanged. Enum.Parse takes the stored value's string form, so the entry may be an
			// eCharacterType or its name.
			object storedCharacterType = m_CharacterParameters.GetOrNull<object>("CharacterType");
			if (storedCharacterType != null)
			{
				eCharacterType characterType = (eCharacterType)Enum.Parse(typeof(eCharacterType), storedCharacterType.ToString());
				m_HairComponent.ChangeHairType(type, characterType);
			}
		}
	}

	public void SetFaceType(eFaceTypes type)
	{
		if (m_HeadAnchor != null)
		{
			// The old head is destroyed before the new one is loaded.
			if (m_Head != null)
			{
				UnityEngine.Object.Destroy(m_Head.gameObject);
			}
			string faceName = GameEnums.EnumToAssetName(type.ToString());
			// With suffix "S" and face name X, the folder becomes GameItems/FaceShapes/S/X and the
			// asset name is X.
			string path = Path.Combine(m_FaceShapeSuffix, faceName);
			SkinColorableSelection skinColorableSelection = GameAssetLoader.LoadAssetItem<SkinColorableSelection>(faceName, Path.Combine("GameItems/FaceShapes/", path));
			skinColorableSelection.transform.parent = m_HeadAnchor;
			skinColorableSelection.transform.localScale = Vector3.one;
			skinColorableSelection.transform.localPosition = Vector3.zero;
			m_Head = skinColorableSelection;
		}
	}

	public void SetSkinTone(eSkinType type)
	{
		// With no skin elements nothing is tinted, including the arm, head and bottom.
		if (m_SkinElements == null || m_SkinElements.Count <= 0)
		{
			return;
		}
		Color color = Color.white;
		Color outlineColor = Color.white;
		switch (type)
		{
		case eSkinType.BROWN:
			color = BROWN_SKIN_COLOR;
			outlineColor = BROWN_SKIN_OUTLINE_COLOR;
			break;
		case eSkinType.LATINA:
			color = LATINA_SKIN_COLOR;
			outlineColor = LATINA_SKIN_OUTLINE_COLOR;
			break;
		case eSkinType.ASIAN:
			color = ASIAN_SKIN_COLOR;
			outlineColor = ASIAN_SKIN_OUTLINE_COLOR;
			break;
		// WHITE and any unlisted value fall through to the white tone.
		default:
			color = WHITE_SKIN_COLOR;
			outlineColor = WHITE_SKIN_OUTLINE_COLOR;
			break;
		}
		SetColor(color, m_SkinElements);
		SetColor(outlineColor, m_SkinOutLineElements);
		if (m_ArmObject != null)
		{
			m_ArmObject.SetColor(color);
			m_ArmObject.SetOutlineColor(outlineColor);
		}
		if (m_Head != null)
		{
			m_Head.SetColor(color);
			m_Head.SetOutlineColor(outlineColor);
		}
		// The bottom component only stores the colors here; how it applies them is up to that
		// component.
		if (m_BottomSelectionComponent != null)
		{
			m_BottomSelectionComponent.LegOutlineColor = outlineColor;
			m_BottomSelectionComponent.SelectedColor = color;
		}
	}

	public void SetBottomType(eBottomType type)
	{
		// Only TAIL loads a prefab (the MermaidTail asset); SHOES leaves the current bottom as it
		// is.
		if (m_BottomSelectionComponent != null && type == eBottomType.TAIL)
		{
			ColorableSelection colorableSelection = GameAssetLoader.LoadAssetItem<ColorableSelection>("MermaidTail", "GameItems/Bottom/");
			m_BottomSelectionComponent.SetItem("MermaidTail", colorableSelection.gameObject);
		}
	}

	public void SetWingsComponent(string type)
	{
		if (m_WingSelectionComponent != null && !string.IsNullOrEmpty(type))
		{
			ColorableSelection colorableSelection = GameAssetLoader.LoadAssetItem<ColorableSelection>(type, "GameItems/Wings");
			m_WingSelectionComponent.SetItem(type, colorableSelection.gameObject);
			// Wings are forced visible, both on start and right away.
			m_WingSelectionComponent.VisibleOnStart = true;
			m_WingSelectionComponent.gameObject.SetActive(true);
		}
	}

	public void RestoreSkin()
	{
		// Reapplies the tone from the last SetCustomization, e.g. after the arm or head were
		// swapped.
		SetSkinTone(m_SkinType);
	}

	public void RestoreBust()
	{
		SetBustType(m_BustType);
	}

	private void SetColor(Color color, List<BudgeSprite> colorables)
	{
		foreach (BudgeSprite colorable in colorables)
		{
			// Skips null sprites and sprites whose renderer has no material.
			if (!(colorable != null) || !(colorable.renderer.material != null))
			{
				continue;
			}
			// Shaders with _BaseColor get a base color, a lighter highlight and a darker outline,
			// all derived from one color. Shaders with only _Color get the plain color, and any
			// other shader is left as is.
			if (colorable.renderer.material.HasProperty("_BaseColor"))
			{
				colorable.renderer.material.SetColor("_BaseColor", color);
				colorable.renderer.material.SetColor("_HighlightColor", color.Lighten(0.3f));
				colorable.renderer.material.SetColor("_OutlineColor", color.Darken());
			}
			else if (colorable.renderer.material.HasProperty("_Color"))
			{
				colorable.renderer.material.color = color;
			}
		}
	}
}
