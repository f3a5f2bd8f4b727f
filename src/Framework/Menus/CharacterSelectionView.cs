using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// The character-selection hub, the screen a flow starts from and comes back to. Back from a flow,
/// it lets go of the flow's objects; asked to show the last image (the end of a flow), it opens the
/// gallery on the newest photo once its own objects have started. The focus it takes back from a
/// popup goes on to its announcements, which wait for the age gate's answer, and updates its
/// gallery card, whose newest photo may have been deleted.
/// </summary>
public class CharacterSelectionView : View
{
    public const string SHOW_LAST_IMAGE_KEY = "ShowLastImage";

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        if (!StepManager.IsInstanceNull)
            StepManager.Instance.EndCustomization();
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        foreach (BudgeAnnouncement announcement in GetComponentsInChildren<BudgeAnnouncement>(true))
            announcement.GainFocus(m_Parameters);

        foreach (CharacterSelectionGalleryController card in GetComponentsInChildren<CharacterSelectionGalleryController>(true))
            card.UpdateImage();
    }

    protected override void Start()
    {
        int newest = GalleryItemManager.Instance.GalleryItems.Count - 1;

        if (m_Parameters.GetOrNull<string>(SHOW_LAST_IMAGE_KEY) == "true" && newest >= 0)
            FlowManager.Instance.TriggerAction("GO_TO_GALLERY", new Dictionary<string, object> { { CustomGalleryView.PAYOFF_PARAM, newest } });
    }
}

/// <summary>A character card's play button: firing it starts the card's flow, customised with the card's character.</summary>
public class CharacterPlayButton : UIButton
{
    public string m_FlowName = "Standard";
    public CharacterDataController m_Character;

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        StepManager.Instance.LoadGameFlow(m_FlowName, m_Character.RetrieveCharacterProperties());
    }
}
