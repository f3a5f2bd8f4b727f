using UnityEngine;

public static partial class Scene
{
    /// <summary>The trays and wheels the steps load, and the tiles their lists show.</summary>
    public static void Trays()
    {
        Prefab("Prefabs/GameScene/Tray/DefaultTray", () => Tray<RalvovikTrayController>("DefaultTray"));
        Prefab("Prefabs/GameScene/Tray/ColorWheel", ColorWheel<WheelController>);
        Prefab("Prefabs/GameScene/Tray/ScrollDataItem/ItemTile", () => Tile<ColorScrollDataItem>("ItemTile").gameObject);
        Prefab("Prefabs/GameScene/Tray/ScrollDataItem/ColorWheelDataItem", () =>
        {
            var item = Make<ColorWheelDataItem>("ColorWheelDataItem");
            item.m_MainImage = Quad(Make<Transform>("Image", item.transform), "_Color").gameObject;
            item.m_MainImage.AddComponent<GrayScaleColorSetter>();
            item.m_HighLightItem = Quad(Make<Transform>("Highlight", item.transform), "_Color").gameObject;
            return item.gameObject;
        });
        Prefab("Prefabs/GameScene/GameItems/Reward/GameRewardItem", () =>
        {
            var gift = Make<GameRewardItem>("GameRewardItem");
            gift.m_GiftIcon = Quad(Make<Transform>("Gift", gift.transform), "_Color").gameObject;
            gift.m_GiftAnimation = gift.gameObject.AddComponent<Animation>();
            gift.m_GiftAnimation.AddClip(new AnimationClip("Open", 0.5f), "Open");
            return gift.gameObject;
        });
    }

    /// <summary>
    /// A tray on the right of the screen: a panel, hidden at start, that slides in from the right,
    /// holding the list (its items, their containers, the touch area that scrolls them) and a
    /// touch blocker.
    /// </summary>
    public static GameObject Tray<T>(string name) where T : TrayController
    {
        var tray = Make<Transform>(name);
        var panel = Make<UIPanel>("Panel", tray, new Vector3(300f, 0f, 0f));
        panel.m_HiddenOffset = new Vector3(300f, 0f, 0f);
        panel.m_HideOnStart = true;
        var data = Make<RalvovikTrayDataController>("TrayData", panel.transform);
        data.m_ScrollData = Make<RalvovikScrollData>("ScrollData", panel.transform);
        data.m_ScrollItemController = Make<ScrollItemController>("List", panel.transform);
        var draggables = data.m_ScrollItemController.gameObject.AddComponent<RalvovikDraggableItemContainerManager>();
        Set(draggables, "m_ScrollController", data.m_ScrollItemController);
        Set(data.m_ScrollItemController, "m_ScrollData", data.m_ScrollData);
        Set(data.m_ScrollItemController, "m_ItemContainersManager", draggables);
        data.m_ScrollTouchController = Make<ScrollTouchController>("TouchArea", panel.transform, new Vector3(0f, 0f, 1f));
        Box(data.m_ScrollTouchController, 160f, 1000f);
        Set(data.m_ScrollTouchController, "m_ScrollItemController", data.m_ScrollItemController);
        var blocker = Make<TouchBlocker>("Blocker", panel.transform, new Vector3(0f, 0f, -1f));
        Box(blocker, 160f, 1000f).enabled = false;

        var controller = tray.gameObject.AddComponent<T>();
        controller.m_UIPanel = panel;
        controller.m_TouchBlocker = blocker;
        Set(controller, "m_TrayDataController", data);
        return tray.gameObject;
    }

    /// <summary>A colour wheel at the bottom left: its pivot turns the colours, a touch area turns the pivot.</summary>
    static GameObject ColorWheel<T>() where T : WheelController
    {
        var wheel = Make<T>("ColorWheel");
        wheel.m_UIPanel = Make<UIPanel>("Panel", wheel.transform, new Vector3(-250f, -400f, 0f));
        wheel.m_UIPanel.m_HiddenOffset = new Vector3(-300f, 0f, 0f);
        wheel.m_PivotController = Make<PivotController>("Pivot", wheel.m_UIPanel.transform);
        wheel.m_PivotController.m_StartingPosition = Make<Transform>("Start", wheel.m_PivotController.transform, new Vector3(0f, 150f, 0f));
        var touch = Make<WheelTouchController>("TouchArea", wheel.m_UIPanel.transform);
        touch.m_WheelController = wheel;
        Box(touch, 400f, 400f);
        return wheel.gameObject;
    }

    /// <summary>A tray tile: an icon, and a highlight shown while the tile is the chosen one.</summary>
    public static T Tile<T>(string name) where T : ScrollDataItem
    {
        var tile = Make<T>(name);
        tile.m_ToBeDisplayed = Quad(Make<BudgeSprite>("Icon", tile.transform), "_Color").gameObject;
        Quad(Make<HighlightComponent>("Highlight", tile.m_ToBeDisplayed.transform), "_Color");
        if (tile is ColorScrollDataItem colored)
            colored.m_ColorableObjects.Add(tile.m_ToBeDisplayed.GetComponent<Renderer>());
        return tile;
    }
}
