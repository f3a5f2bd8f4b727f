using UnityEngine;

public class RalvovikAnnouncementButton : UIButton
{
	[SerializeField]
	private UIButton m_AnnoucementButton = null;

	/// <summary>
	/// Fires its own behaviour first, then repeats the click on the linked button, if set.
	/// </summary>
	public override void OnButtonFire ()
	{
		base.OnButtonFire ();

		// Forward the click to the announcement button
		if (m_AnnoucementButton != null) 
		{
			m_AnnoucementButton.OnButtonFire ();
		}
	}
}
