/*
 * Shows one achievement's reward as a gift box. Awake loads the reward icon prefab under the
 * anchor, tints it and shows the pack image for it, then sets the box state from whether the
 * achievement is complete. CharacterDataController can then call SetAsNextReward or
 * UpdateRewardState, and OnEnable replays the idle animation that matches the stored state.
 */
using UnityEngine;

/// <summary>
/// Class controls the open gift state of the reward item, and also sets up the images of the gift items
/// </summary>
public class CharacterSelectionRewardItem : MonoBehaviour
{
	/// <summary>
	/// OPENING and CLOSING are not kept: OnEnable turns them into IDLE_ACTIVE and INACTIVE.
	/// </summary>
	public enum eRewardBoxStates
	{
		INACTIVE,
		IDLE_CLOSED,
		IDLE_ACTIVE,
		OPENING,
		CLOSING
	}

	protected static readonly Color RALVOVIK_PINK = new Color(0.92941177f, 0.2627451f, 1f);

	protected const string CLOSED_IDLE_ANIMATION_NAME = "gift_box_close_idle";
	protected const string OPENED_IDLE_ANIMATION_NAME = "item_idle";
	protected const string OPENING_ANIMATION_NAME = "gift_box_open";
	protected const string INACTIVE_IDLE_ANIMATION_NAME = "idle_inactive";
	/// <summary>
	/// A Resources path; the reward name is added to it to load the icon prefab.
	/// </summary>
	protected const string REWARD_PATH = "Prefabs/GameScene/GameItems/Reward/Icons";

	public Animation m_RewardAnimation;
	public Transform m_RewardIconAnchor;

	protected GameObject m_ItemIcon;
	protected eRewardBoxStates m_RewardBoxState;

	[SerializeField]
	protected GameObject m_Default_Image;
	[SerializeField]
	protected GameObject m_Unicorn_Image;
	[SerializeField]
	protected GameObject m_Mermaid_Image;
	[SerializeField]
	protected GameObject m_Fairy_Image;

	[SerializeField]
	protected string m_AchievementID = string.Empty;
	[SerializeField]
	protected string m_AchievementCategory = "Generic";

	public string AchievementID
	{
		get { return this.m_AchievementID; }
	}

	private void Awake()
	{
		LoadRewardIcon();
		UpdateRewardState();
	}

	/// <summary>
	/// Plays the idle clip for the stored state each time the object is enabled.
	/// </summary>
	private void OnEnable()
	{
		switch (this.m_RewardBoxState)
		{
			case eRewardBoxStates.IDLE_CLOSED:
				this.m_RewardAnimation.Play(CLOSED_IDLE_ANIMATION_NAME);
			break;
			case eRewardBoxStates.IDLE_ACTIVE:
			case eRewardBoxStates.OPENING:
				this.m_RewardBoxState = eRewardBoxStates.IDLE_ACTIVE;
				this.m_RewardAnimation.Play(OPENED_IDLE_ANIMATION_NAME);
			break;
			case eRewardBoxStates.INACTIVE:
			case eRewardBoxStates.CLOSING:
				this.m_RewardBoxState = eRewardBoxStates.INACTIVE;
				this.m_RewardAnimation.Play(INACTIVE_IDLE_ANIMATION_NAME);
			break;
		}
	}

	/// <summary>
	/// Marks the box as the next gift to earn; the state is stored even without an animation, so
	/// OnEnable can play the clip later.
	/// </summary>
	public void SetAsNextReward()
	{
		m_RewardBoxState = eRewardBoxStates.IDLE_CLOSED;
		if (this.m_RewardAnimation != null)
		{
			this.m_RewardAnimation.Play(CLOSED_IDLE_ANIMATION_NAME);
		}
	}

	/// <summary>
	/// Nothing changes if the category has no achievements or lacks this ID. If it is complete, the
	/// state becomes OPENING with the open idle clip; if not, it becomes INACTIVE with the closed
	/// clip.
	/// </summary>
	public void UpdateRewardState()
	{
		if (AchievementManager.Instance.GetAchievements(m_AchievementCategory) != null 
			&& AchievementManager.Instance.GetAchievements(m_AchievementCategory).ContainsKey(m_AchievementID) )
		{
			var isComplete = AchievementManager.Instance.GetAchievements(m_AchievementCategory)[m_AchievementID].IsCompleted;
			this.m_RewardBoxState = (isComplete) ? eRewardBoxStates.IDLE_ACTIVE : eRewardBoxStates.INACTIVE;

			if (isComplete)
			{
				this.m_RewardBoxState = eRewardBoxStates.OPENING;
				// Setting the clip time to its length before Play starts it at the last frame,
				// showing the end pose without playing the whole clip.
				this.m_RewardAnimation[OPENED_IDLE_ANIMATION_NAME].time = this.m_RewardAnimation[OPENED_IDLE_ANIMATION_NAME].length;
				this.m_RewardAnimation.Play(OPENED_IDLE_ANIMATION_NAME);
			}
			else
			{
				this.m_RewardBoxState = eRewardBoxStates.INACTIVE;
				this.m_RewardAnimation[CLOSED_IDLE_ANIMATION_NAME].time = this.m_RewardAnimation[CLOSED_IDLE_ANIMATION_NAME].length;
				this.m_RewardAnimation.Play(CLOSED_IDLE_ANIMATION_NAME);
			}
		}
	}

	/// <summary>
	/// Finds the pack that holds the reward item and parses its asset name into the ePack enum;
	/// Enum.Parse throws if the name matches no enum value.
	/// </summary>
	protected virtual void SetGiftImage(string reward)
	{
		string packName = PackDefinition.GetPackName(PackDefinition.Instance.GetPackForItem(reward));
		GameEnums.ePack packType = (GameEnums.ePack)System.Enum.Parse(typeof(GameEnums.ePack), GameEnums.AssetNameToEnum(packName));
		// Packs other than unicorn, fairy and mermaid use the default image.
		GameObject activeGiftItem = this.m_Default_Image;
		switch (packType)
		{
		case GameEnums.ePack.UNICORN_PACK:
			activeGiftItem = this.m_Unicorn_Image;
			break;
		case GameEnums.ePack.FAIRY_PACK:
			activeGiftItem = this.m_Fairy_Image;
			break;
		case GameEnums.ePack.MERMAID_PACK:
			activeGiftItem = this.m_Mermaid_Image;
			break;
		}
		// Each assigned image is active only if it is the chosen one, so at most one gift image is
		// visible.
		if (this.m_Default_Image != null) { GameObjectPre4Support.SetActivePre4(this.m_Default_Image, (activeGiftItem == this.m_Default_Image)); }
		if (this.m_Unicorn_Image != null) { GameObjectPre4Support.SetActivePre4(this.m_Unicorn_Image, (activeGiftItem == this.m_Unicorn_Image)); }
		if (this.m_Fairy_Image != null) { GameObjectPre4Support.SetActivePre4(this.m_Fairy_Image, (activeGiftItem == this.m_Fairy_Image)); }
		if (this.m_Mermaid_Image != null) { GameObjectPre4Support.SetActivePre4(this.m_Mermaid_Image, (activeGiftItem == this.m_Mermaid_Image)); }
	}

	private void LoadRewardIcon()
	{
		if (m_RewardIconAnchor != null
			&& AchievementManager.Instance.GetAchievements(m_AchievementCategory) != null
			&& AchievementManager.Instance.GetAchievements(m_AchievementCategory).ContainsKey(m_AchievementID))
		{
			// Only the first reward of the achievement is used, both for the icon and for the gift
			// image.
			var rewards = AchievementManager.Instance.GetAchievements(m_AchievementCategory)[m_AchievementID].Rewards;

			m_ItemIcon = Instantiate(Resources.Load(System.IO.Path.Combine(REWARD_PATH, rewards[0].m_RewardName), typeof(GameObject))) as GameObject;
			GameUtils.SetLayerRecursively("Default", m_ItemIcon.transform);

			if (m_ItemIcon != null)
			{
				// The icon is made a child of the anchor, with zero local position and unit scale,
				// so it sits exactly on the anchor.
				m_ItemIcon.transform.parent = m_RewardIconAnchor;
				m_ItemIcon.transform.localPosition = Vector3.zero;
				m_ItemIcon.transform.localScale = Vector3.one;
			}

			SetColor(RALVOVIK_PINK);
			SetGiftImage(rewards[0].m_RewardName);
		}
	}

	/// <summary>
	/// Only the first ColorScrollDataItem under the icon gets the colour; icons without one keep
	/// their own colours.
	/// </summary>
	private void SetColor(Color color)
	{
		if (m_ItemIcon != null)
		{
			var colorScrollDataItem = m_ItemIcon.GetComponentInChildren<ColorScrollDataItem>();
			if (colorScrollDataItem != null)
			{
				colorScrollDataItem.SetColor(color, true);
			}
		}
	}
}
