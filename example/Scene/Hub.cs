using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The character-selection hub, the screen the makeover starts from and comes back to: the
    /// character cards in a list scrolled sideways, and the gallery card above them; and the
    /// reward icons their gift boxes show. A parents' button in the corner opens the settings.
    /// </summary>
    public static void Hub()
    {
        Prefab("Prefabs/GameScene/GameItems/Reward/Icons/Dress_Gold", () => Tile<ColorScrollDataItem>("Dress_Gold").gameObject);
        Prefab("Views/CharacterSelection", () =>
        {
            var hub = Make<CharacterSelectionView>("CharacterSelection");
            var manager = Make<CharacterSelectionItemManager>("Cards", hub.transform, new Vector3(0f, -200f, 0f));
            var list = Make<ScrollItemController>("List", manager.transform);
            list.m_IsVertical = false;
            list.m_ItemSpacing = 450f;
            Set(list, "m_ScrollData", Make<ScrollData>("ScrollData", manager.transform));
            Set(manager, "m_ScrollItemController", list);
            Card(list, RalvovikCharacter.eCharacterType.STANDARD, RalvovikCharacter.eFaceTypes.STANDARD, RalvovikCharacter.eSkinType.WHITE, "StandardBallGown");
            Card(list, RalvovikCharacter.eCharacterType.ASIAN, RalvovikCharacter.eFaceTypes.ASIAN, RalvovikCharacter.eSkinType.ASIAN, string.Empty);
            Announcement(list);
            GalleryCard(hub.transform).transform.localPosition = new Vector3(0f, 300f, 0f);
            Button<ActionUIButton>("Parents", hub.transform, new Vector3(-330f, 470f, -1f), 50f).m_Action = "GO_TO_SETTINGS";
            return hub.gameObject;
        });
    }

    /// <summary>
    /// A list item for a character's card: the card (its character's properties, its gift box for
    /// the achievement of its character's category, its play button) is kept apart from the item
    /// until the list shows it, so that the list counts its items alone.
    /// </summary>
    static void Card(ScrollItemController list, RalvovikCharacter.eCharacterType type, RalvovikCharacter.eFaceTypes face, RalvovikCharacter.eSkinType skin, string achievement)
    {
        string name = GameEnums.EnumToAssetName(type.ToString());
        var item = Make<ScrollDataItem>(name, list.ScrollData.transform);
        item.m_ItemId = name;
        var card = Make<CharacterDataController>(name + "Card", list.transform.parent);
        item.m_ToBeDisplayed = card.gameObject;
        card.m_CharacterType = type;
        card.m_FaceType = face;
        card.m_SkinType = skin;

        var gift = Make<CharacterSelectionRewardItem>("GiftBox", card.transform, new Vector3(90f, 120f, -1f));
        gift.m_RewardAnimation = Clips(gift, "gift_box_open", "gift_box_close_idle", "item_idle", "idle_inactive");
        gift.m_RewardIconAnchor = Make<Transform>("Icon", gift.transform, new Vector3(0f, 0f, -1f));
        Set(gift, "m_Default_Image", Quad(Make<Transform>("Box", gift.transform)).gameObject);
        Set(Set(gift, "m_AchievementCategory", name), "m_AchievementID", achievement);
        card.m_RewardContainer = gift;
        Button<CharacterPlayButton>("Play", card.transform, new Vector3(0f, -130f, -1f)).m_Character = card;
    }

    /// <summary>The card announcing another app: its button passes the tap to the announcement, which asks the age gate first.</summary>
    static void Announcement(ScrollItemController list)
    {
        var item = Make<ScrollDataItem>("BudgeAnnouncement", list.ScrollData.transform);
        item.m_ItemId = "BudgeAnnouncement";
        var card = Make<Transform>("AnnouncementCard", list.transform.parent);
        item.m_ToBeDisplayed = card.gameObject;
        var button = Button<RalvovikAnnouncementButton>("Play", card, new Vector3(0f, -130f, -1f));
        Set(button, "m_AnnoucementButton", Make<BudgeAnnoucementTelemetry>("Announcement", card));
    }
}
