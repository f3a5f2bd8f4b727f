using System;
using System.IO;
using System.Linq;
using UnityEngine;
using BudgeUI;

public class HairCustomizationStepView : StepView<HairCustomizationStep, HairCustomizationComponent>
{
	public float HairdoRemainingTime
	{
		get
		{
			return m_HairdoRemainingTime;
		}
	}

	public const float TIME_UNTIL_HAIR_DONE = 2f; //in seconds
	public const string HAIR_TOOL_SELECTED_EVENT = "HairToolSelected";
	public const string NEW_HAIRSTYLE_EVENT = "NewHairstyle";
	private const string HAIR_HINT_SFX_PATH = "Ralvovik_InGame_SFX_HairSparkle";
	
	protected const string HAIR_SCROLLDATA_PATH = "Tray/ScrollData/Hairdos/";
	protected const string HAIR_COLOR_RAMP_TEXTURE_PATH = "Textures/ColorRamp/Hair/Human/";
	
	protected bool m_IsChangingHair = false;
	protected HairTool m_ToolCursor;    
	protected HairController m_HairController;

	protected float m_HairdoRemainingTime = TIME_UNTIL_HAIR_DONE;
	// The offset used to have the hair tool to appear near by the finger
	protected Vector3 m_HairToolOffset = new Vector3(140, -70, -5);

	/// <summary>
	/// Counts down while the tool rubs the hair; when the time runs out the hair changes even if
	/// the finger is still down.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		// If the game is paused ignore the update, and exit now!
		if (PauseManager.Instance.IsPaused == true)
		{
			// A pause freezes the countdown, so paused time never counts toward the change.
			return;
		}		

		if (m_IsChangingHair)
		{			
			// Decrease the remaining changing time
			m_HairdoRemainingTime -= Time.deltaTime;
		}
		
		// Check if the hair has been changed
		if (m_IsChangingHair && m_HairdoRemainingTime <= 0)
		{
			ChangeHair();
		}		
	}
	
	// Changes the hair type
	protected virtual void ChangeHair()
	{
		// The timer and flag are reset first, so the next Update does not call ChangeHair again.
		m_HairdoRemainingTime = TIME_UNTIL_HAIR_DONE;
		m_IsChangingHair = false;
		StopAnimation();
		
		m_StepComponents.ForEach(delegate(HairCustomizationComponent stepComponent)
		{
			stepComponent.ChangeHairType(m_ToolCursor.m_HairType);
		});

		// New hairstyle event
		SendEvent(NEW_HAIRSTYLE_EVENT);
		
		// Add the selected tool to the step customizations
		StepManager.Instance.GetCurrentStep().ClearAddedItems();
		StepManager.Instance.GetCurrentStep().AddItem(m_ToolCursor.m_HairType.ToString(), 1);
	}

	// Called when a view is opened.
	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		
		// Instantiate the current hair controller
		m_HairController = GameAssetLoader.LoadAssetItem<HairController>(m_Step.HairControllerPrefabPath);

		// The ramp is tinted and the trays are opened before the tool's item is recorded.
		ChangeHairTray();
		OpenTrays();
		
		// Add the selected tool to the step customizations
		StepManager.Instance.GetCurrentStep().AddItem(m_ToolCursor.m_HairType.ToString(), 1);
	}

	// Called when a view is closed.
	protected override void OnViewClosed()
	{
		base.OnViewClosed();
		
		// Stops the animations before the tool and controller are destroyed, because StopAnimation
		// uses both.
		StopAnimation();

		if (m_ToolCursor != null)
		{
			Destroy(m_ToolCursor.gameObject);
		}

		// Destroy the current hair controller		
		if (m_HairController != null)
		{
			Destroy(m_HairController.gameObject);
		}
	}

	/// <summary>
	/// Calls the controller and tool without null checks, so both must exist when this runs.
	/// </summary>
	protected virtual void StopAnimation()
	{
		// Stop changing hair animation
		m_HairController.EndAnimation();		
		m_ToolCursor.StopToolAnimation();
						
		m_StepComponents.ForEach(delegate(HairCustomizationComponent stepComponent)
		{
			stepComponent.StopSparklesAnimation();
		});
	}
	
	protected virtual void ChangeHairTray()
	{
		// Unicorn flows and flows without a character type keep the tray's default ramp.
		if (StepManager.Instance.GameFlow.FlowCustomizations != null && StepManager.Instance.GameFlow.FlowCustomizations.ContainsKey("CharacterType") && StepManager.Instance.GameFlow.GameFlowName != "Unicorn")
		{
			RalvovikCharacter.eCharacterType character = (RalvovikCharacter.eCharacterType) Enum.Parse(typeof(RalvovikCharacter.eCharacterType), StepManager.Instance.GameFlow.FlowCustomizations["CharacterType"].ToString());
		
			// We need to change the colorRamp of each part of the hairstyle so it has the good color
			Texture2D colorRamp = Resources.Load(Path.Combine(HAIR_COLOR_RAMP_TEXTURE_PATH, GameEnums.EnumToAssetName(character.ToString()))) as Texture2D;
		
			SetColorRamp(colorRamp);
		}
	}
	
	/// <summary>
	/// Retints every tray preview sprite whose material has _RampTex; a null texture is set as
	/// given.
	/// </summary>
	protected virtual void SetColorRamp(Texture2D colorRampTexture)
	{
		TrayController trayController = RetrieveSelectionTray();
		
		if (trayController != null)
		{
			foreach (ScrollDataItem item in trayController.TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList)
			{
				if (item.m_ToBeDisplayed != null)
				{
					BudgeSprite[] sprites = item.m_ToBeDisplayed.GetComponentsInChildren<BudgeSprite>();
					
					if (sprites != null && sprites.Count() > 0)
					{
						foreach(BudgeSprite sprite in sprites)
						{
							if (sprite.renderer.material != null && sprite.renderer.material.HasProperty("_RampTex"))
							{
								sprite.renderer.material.SetTexture("_RampTex", colorRampTexture);
							}				
						}
					}
				}
			}
		}
	}

	// Called when an item is selected.  This method should be overriden for custom behaviour.
	protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
		// Tool changes are ignored while a hairdo is in progress, so the running countdown keeps
		// its tool.
		if (!m_IsChangingHair)
		{
			base.OnItemSelected(trayName, itemContainer);
							
			// Changes the current tool
			ChangeTool(itemContainer.m_ItemId);
		}
	}
	
	// Changes the current tool
	protected virtual void ChangeTool(string toolName)
	{
		// Destroy the old cursor
		if (m_ToolCursor != null)
		{
			Destroy(m_ToolCursor.gameObject);
		}

		m_ToolCursor = GameAssetLoader.LoadAssetItem<HairTool>(toolName, m_Step.ToolPrefabPath);
		m_ToolCursor.transform.parent = transform;
		// Once End has finished playing, the cursor is hidden.
		m_ToolCursor.m_OnDone += OnEndAnimationDone; 
		// Fixed starting position until the first touch moves the tool under the finger.
		m_ToolCursor.transform.position = new Vector3(200, -200, -5);

		// Resets the hairdo animation
		if (m_HairController != null)
		{
			m_HairController.ResetAnimation();
		}
		
		// Reset the remaining time for the new hairdo
		m_HairdoRemainingTime = TIME_UNTIL_HAIR_DONE;
		
		// Tool selected event
		SendEvent(HAIR_TOOL_SELECTED_EVENT, m_ToolCursor.m_ToolType.ToString());
	}

	protected void OnEndAnimationDone()
	{
		m_ToolCursor.gameObject.SetActive(false);
	}

	// Made an observer pattern here because step listeners are not components ... so they cannot receive update calls.
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject is TouchableObject)
		{
			if (args is TouchableComponent.TouchableComponentState)
			{
				switch ((TouchableComponent.TouchableComponentState) args)
				{
					case TouchableComponent.TouchableComponentState.TouchBegan:
					
						// A touch that begins during a change does not restart the tool or the
						// hair animation.
						if (m_ToolCursor != null && !m_IsChangingHair)
						{
							m_ToolCursor.gameObject.SetActive(true);
							m_ToolCursor.StartToolAnimation();
							Vector3 position = ((TouchableObject) subject).LastTouchWorldPosition;						
							m_ToolCursor.transform.position = new Vector3(position.x, position.y, 0) + m_HairToolOffset;
						}

						if (m_HairController != null && !m_IsChangingHair)
						{
							m_HairController.StartAnimation();
						}
						
						// Sparkles start and the countdown is armed on every touch start.
						m_StepComponents.ForEach(delegate(HairCustomizationComponent stepComponent)
						{
							stepComponent.AnimateSparkles();
						});

						m_IsChangingHair = true;
					break;
					
					case TouchableComponent.TouchableComponentState.TouchMoved:
          
						if (m_ToolCursor != null)
						{
							Vector3 position = ((TouchableObject) subject).LastTouchWorldPosition;
							
							m_ToolCursor.transform.position = new Vector3(position.x, position.y, 0) + m_HairToolOffset;
						}
						
					break;
					
					// If the countdown has reached 0 (Update normally calls ChangeHair first), the
					// hair is applied here; otherwise the change stays pending.
					case TouchableComponent.TouchableComponentState.TouchEnded:
						// Send the new hairstyle event only if the hair was changed, i.e. the toolCursor and the tray hairstyle are not the same
						if (m_HairdoRemainingTime <= 0)
						{
							// The event is sent only when every component differs from the tool's
							// hair type, so rubbing with the current style sends nothing.
							if (m_StepComponents.TrueForAll(
								stepComponent => stepComponent.HairType != m_ToolCursor.m_HairType))
							{
								// A new hairstyle is done.
								SendEvent(NEW_HAIRSTYLE_EVENT);
							}

							m_StepComponents.ForEach(
								delegate(HairCustomizationComponent stepComponent)
							{
								stepComponent.ChangeHairType(m_ToolCursor.m_HairType);
							});
							
							// Reset the remaining time						
							m_HairdoRemainingTime = HairCustomizationStepView.TIME_UNTIL_HAIR_DONE;

							// Stop changing hair animation
							if (m_HairController != null)
							{
								m_HairController.EndAnimation();
							}
						}
					break;
				}            
			}
		}
	}
}
