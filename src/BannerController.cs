/*
 * Shows a store banner for one pack unless that pack or the three-pack bundle is owned, and sends
 * a press of its button to the store flow. Both subscriptions are made in Start, so button presses
 * or purchases that come before it never reach this banner.
 */
using UnityEngine;

public class BannerController : Observer 
{
	public UIPanel				m_UIPanel;
	public TouchBlocker			m_TouchBlocker;
	public UIButton				m_BannerButton;

	protected string			m_PackName;

	public string PackName
	{
		set { m_PackName = value; }
		get { return m_PackName; }
	}

	protected override void Start ()
	{
		base.Start();
		m_BannerButton.RegisterObserver(this);
		InAppStore.Instance.m_PurchaseSucceeded += HandleOnPurchaseSucceeded;
	}

	public void Open()
	{
		if(!InAppStore.Instance.IsProductUnlocked(m_PackName) &&
		   !InAppStore.Instance.IsProductUnlocked("3PackBundle") &&
		   m_UIPanel != null)
		{
			m_UIPanel.Show();
		}
	}

	public void Close()
	{
		if(m_UIPanel != null)
		{
			m_UIPanel.Hide();
		}
	}

	protected void GoToStore()
	{
		FlowManager.Instance.TriggerStoreBanner(m_PackName);
	}

	protected void HandleOnPurchaseSucceeded(string itemId)
	{
		// Any successful purchase unsubscribes and hides the panel, whatever item was bought.
		InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
		if(this.m_UIPanel != null)
		{
			m_UIPanel.Hide();
		}
	}

	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		if(m_BannerButton != null && m_BannerButton.IsFired(subject, args))
		{
			GoToStore();
		}
	}
}
