using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the displayed hairdo and its sparkles; changing the hairdo loads a new prefab and tints it
/// for human characters.
/// </summary>
public class HairCustomizationComponent : SelectionStepComponent
{
	public enum eHairType
	{
		STRAIGHT,
		CURLY,
		BRAIDED,
		BRAIDEDPONYTAIL,
		PIGTAILS
	}

	private const string HAIR_CHANGE_SFX_PATH = "Ralvovik_InGame_SFX_HairCompletion";

	public ParticleSystem[] m_HairSparkles;	

	protected eHairType m_HairType = eHairType.CURLY;
	protected List<Renderer> m_Hints = new List<Renderer>();

	public eHairType HairType
	{
		get
		{
			return m_HairType;
		}
	}
	
	public virtual void AnimateSparkles()
	{
		foreach (var sparkle in m_HairSparkles)
		{
			sparkle.Play();
		}
	}
	
	public virtual void StopSparklesAnimation()
	{
		foreach (var sparkle in m_HairSparkles)
		{
			sparkle.Stop();
		}
	}

	public virtual void EmitSparkles()
	{
		foreach (var sparkle in m_HairSparkles)
		{
			// We need to keep a constant sparkle density, so we divide the remaining particles that were supposed
			// to be emited during the animation evenly after the animation.
			sparkle.Emit((int)(sparkle.emissionRate / 10));
		}
	}
	
	/// <summary>
	/// Does nothing, not even the sound, when the flow has no CharacterType.
	/// </summary>
	public virtual void ChangeHairType(eHairType hairType)
	{		
		if (StepManager.Instance.GameFlow.FlowCustomizations != null && StepManager.Instance.GameFlow.FlowCustomizations.ContainsKey("CharacterType"))
		{
			// Enum.Parse throws if the stored value is not a character type name.
			RalvovikCharacter.eCharacterType character = (RalvovikCharacter.eCharacterType) Enum.Parse(typeof(RalvovikCharacter.eCharacterType), StepManager.Instance.GameFlow.FlowCustomizations["CharacterType"].ToString());
			ChangeHairType(hairType, character);
			AudioManager.Instance.PlaySFX(HAIR_CHANGE_SFX_PATH);
		}
	}

	/// <summary>
	/// Unicorns keep the prefab's own ramp; any other character gets the ramp named after its type.
	/// </summary>
	public virtual void ChangeHairType(eHairType hairType, RalvovikCharacter.eCharacterType characterType)
	{
		// Creates the item from the prefab
		ColorableSelection hairItem = GameAssetLoader.LoadAssetItem<ColorableSelection>(GameEnums.EnumToAssetName(hairType.ToString()), m_CopyPath);
		
		if (characterType != RalvovikCharacter.eCharacterType.UNICORN)
		{
			// We need to change the colorRamp of each part of the hairstyle so it has the good color
			Texture2D colorRamp = Resources.Load(Path.Combine("Textures/ColorRamp/Hair/Human/", GameEnums.EnumToAssetName(characterType.ToString()))) as Texture2D;
			
			if (colorRamp != null)
			{
				Renderer[] hairItemRenderers = hairItem.GetComponentsInChildren<Renderer>(true);
				
				foreach (Renderer hairItemRenderer in hairItemRenderers)
				{
					// Only materials whose shader has _RampTex are retinted, so other parts of the
					// prefab stay as loaded.
					if (hairItemRenderer.material != null && hairItemRenderer.material.HasProperty("_RampTex"))
					{
						hairItemRenderer.material.SetTexture("_RampTex", colorRamp);
					}
				}
			}
		}
		
		// Set before SetItem so HairType already reports the new hairdo.
		m_HairType = hairType;
		
		SetItem(GameEnums.EnumToAssetName(hairType.ToString()), hairItem.gameObject);
	}

	/// <summary>
	/// Without a CharacterType in the flow, the base copy is skipped as well and nothing is copied.
	/// </summary>
	public override void Copy(StepComponent copyFrom, bool activateComponent = true)
	{		
		// If the selected characterType is a human
		if (StepManager.Instance.GameFlow.FlowCustomizations != null && StepManager.Instance.GameFlow.FlowCustomizations.ContainsKey("CharacterType"))
		{
			RalvovikCharacter.eCharacterType character = (RalvovikCharacter.eCharacterType) Enum.Parse(typeof(RalvovikCharacter.eCharacterType), StepManager.Instance.GameFlow.FlowCustomizations["CharacterType"].ToString());
		
			// Copied before retinting, because the ramp is applied to the m_Item the copy
			// produces.
			base.Copy(copyFrom, activateComponent);

			if (character != RalvovikCharacter.eCharacterType.UNICORN)
			{
				if (m_Item != null)
				{				
					// We need to change the colorRamp of each part of the hairstyle so it has the good color
					Texture2D colorRamp = Resources.Load(Path.Combine("Textures/ColorRamp/Hair/Human/", GameEnums.EnumToAssetName(character.ToString()))) as Texture2D;
					
					if (colorRamp != null)
					{
						Renderer[] hairItemRenderers = m_Item.GetComponentsInChildren<Renderer>(true);
						
						foreach (Renderer hairItemRenderer in hairItemRenderers)
						{
							if (hairItemRenderer.material != null && hairItemRenderer.material.HasProperty("_RampTex"))
							{
								hairItemRenderer.material.SetTexture("_RampTex", colorRamp);
							}
						}
					}
				}
			}
		}
	}
}
