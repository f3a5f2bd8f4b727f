/*
 * Runs a reward box through three states, idle, opening and opened. A tap on an idle box stores
 * the caller's delegate and starts a coroutine that plays the "Open" clip and waits for it to
 * finish. OnOpened then marks the box opened, swaps the gift icon for the reward icon and calls
 * the stored delegate once. The reward icon is loaded lazily the first time the box is shown open,
 * so ItemID must be set before then. OnItemUnclicked puts an opened box back to idle. SetAsOpened
 * jumps straight to opened without playing the clip or calling any delegate.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A gift box standing for a reward in a tray: the first tap opens it (its "Open" clip), shows the
/// reward's icon and then lets the tap go on; an opened box passes taps on at once.
/// </summary>
public class GameRewardItem : MonoBehaviour
{
    public enum eRewardBoxStates
    {
        IDLE_ACTIVE,
        OPENING,
        OPENED
    }

    private const string REWARD_ICON_FOLDER = "GameItems/Reward/Icons/";
    private const string OPEN_ANIMATION = "Open";

    public GameObject m_GiftIcon;
    public Animation m_GiftAnimation;
    public bool m_SetAsDraggableAfterFirstClick = true;

    protected string m_ItemID = string.Empty;
    protected GameObject m_ItemIcon;
    protected eRewardBoxStates m_RewardBoxState = eRewardBoxStates.IDLE_ACTIVE;
    protected RalvovikTrayController.OnRewardOpen m_DelegateFunction;

    public string ItemID
    {
        get { return m_ItemID; }
        set { m_ItemID = value; }
    }

    public virtual void OnItemClicked(RalvovikTrayController.OnRewardOpen animationDelegate = null)
    {
        // While the box is OPENING, neither branch runs, so a tap and its delegate are dropped.
        if (m_RewardBoxState == eRewardBoxStates.OPENED)
        {
            if (animationDelegate != null)
                animationDelegate();
        }
        else if (m_RewardBoxState == eRewardBoxStates.IDLE_ACTIVE)
        {
            // Held until the clip ends, when OnOpened calls it.
            m_DelegateFunction = animationDelegate;
            OnOpenEvent();
        }
    }

    /// <summary>Closes an opened box again.</summary>
    public virtual void OnItemUnclicked()
    {
        if (m_RewardBoxState == eRewardBoxStates.OPENED)
            OnClosed();
    }

    public void SetAsOpened()
    {
        m_RewardBoxState = eRewardBoxStates.OPENED;
        DisableGiftIcon();
    }

    /// <summary>Hides the box and shows the reward's icon.</summary>
    public virtual void DisableGiftIcon()
    {
        if (m_GiftIcon != null)
            m_GiftIcon.SetActive(false);

        // Only the first opening loads the icon; later openings, after OnClosed, reuse it.
        if (m_ItemIcon == null)
            UpdateItemIcon();

        if (m_ItemIcon != null)
            m_ItemIcon.SetActive(true);
    }

    public void SetColor(Color color)
    {
        if (m_ItemIcon == null)
            return;

        foreach (ColorableSelection colorable in m_ItemIcon.GetComponentsInChildren<ColorableSelection>(true))
            colorable.SetColor(color);
    }

    /// <summary>Loads the icon of the reward, hidden until the box opens.</summary>
    protected void UpdateItemIcon()
    {
        Transform icon = GameAssetLoader.LoadAssetItem<Transform>(m_ItemID, REWARD_ICON_FOLDER);

        if (icon == null)
            return;

        m_ItemIcon = icon.gameObject;
        // Parented to the box so it moves with it, centred on the box's origin.
        icon.parent = transform;
        icon.localPosition = Vector3.zero;
        m_ItemIcon.SetActive(false);
    }

    protected void OnOpenEvent()
    {
        m_RewardBoxState = eRewardBoxStates.OPENING;
        StartCoroutine(Open());
    }

    protected virtual void OnOpened()
    {
        m_RewardBoxState = eRewardBoxStates.OPENED;
        DisableGiftIcon();

        // Copied and cleared before the call so each opening runs its delegate at most once, even
        // if the delegate taps this box again.
        RalvovikTrayController.OnRewardOpen openDelegate = m_DelegateFunction;
        m_DelegateFunction = null;

        if (openDelegate != null)
            openDelegate();
    }

    protected virtual void OnClosed()
    {
        m_RewardBoxState = eRewardBoxStates.IDLE_ACTIVE;

        if (m_GiftIcon != null)
            m_GiftIcon.SetActive(true);

        if (m_ItemIcon != null)
            m_ItemIcon.SetActive(false);
    }

    private IEnumerator Open()
    {
        // With no Animation, or when Play returns false, the box opens in the same frame the tap
        // arrived.
        if (m_GiftAnimation != null && m_GiftAnimation.Play(OPEN_ANIMATION))
        {
            while (m_GiftAnimation.IsPlaying(OPEN_ANIMATION))
                yield return null;
        }

        OnOpened();
    }
}
