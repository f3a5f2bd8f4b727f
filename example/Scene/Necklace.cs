using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// Ends with a slash, so names can be appended directly.
    /// </summary>
    public const string NECKLACE_ITEMS = "Prefabs/GameScene/GameItems/Necklace/";
    const string TILES = "Prefabs/GameScene/Tray/ScrollDataItem/";

    /// <summary>
    /// The necklace prefabs: the chain Chain_Gold (a U of about 400 units under its origin, with a
    /// safe zone around it), the beads Bead_Red and Bead_Blue (40 units wide), the empty bead and
    /// the puff.
    /// </summary>
    public static void NecklaceItems()
    {
        Prefab(NECKLACE_ITEMS + "Chains/Chain_Gold", Chain);
        // Each foreach iteration has its own id, so each lambda builds its own bead.
        foreach (string id in new[] { "Bead_Red", "Bead_Blue", "EmptyBead" })
            Prefab(NECKLACE_ITEMS + "Beads/" + id, () => Bead(id));
        Prefab(NECKLACE_ITEMS + "Puff", () =>
        {
            var puff = new GameObject("Puff", typeof(Puff));
            puff.AddComponent<Animation>().clip = new AnimationClip("Puff", 0.3f);
            return puff;
        });
    }

    /// <summary>
    /// The hair, necklace and sticker steps: their views, the hair tray, the bead tray, the bead and
    /// sticker tiles, the hair tools, the hair controller and the necklace stand.
    /// </summary>
    public static void NecklaceSteps()
    {
        Prefab("Views/HairCustomizationStepView", () =>
        {
            var view = StepView<HairCustomizationStepView, HairCustomizationStepListener>("HairCustomizationStepView");
            Box(Make<TouchableObject>("HairArea", view.transform, new Vector3(0f, 280f, -1f)), 300f, 240f);
            return view.gameObject;
        });
        Prefab("Prefabs/GameScene/Tray/HairTray", () => Tray<RalvovikTrayController>("HairTray"));
        // Pairs each tool with the hair type it produces.
        var tools = new[]
        {
            (HairTool.eToolType.CURLER, HairCustomizationComponent.eHairType.CURLY),
            (HairTool.eToolType.STRAIGHTENER, HairCustomizationComponent.eHairType.STRAIGHT),
            (HairTool.eToolType.BRAIDER, HairCustomizationComponent.eHairType.BRAIDED)
        };
        foreach (var tool in tools)
        {
            string name = GameEnums.EnumToAssetName(tool.Item1.ToString());
            Prefab(GAME_ITEMS + "HairTools/" + name, () =>
            {
                var hairTool = Make<HairTool>(name);
                hairTool.m_ToolType = tool.Item1;
                hairTool.m_HairType = tool.Item2;
                hairTool.m_HairToolAnimation = Clips(hairTool, "Begin", "Idle", "End");
                // Only Idle is set to loop. Begin and End keep the clip's own wrap mode.
                hairTool.m_HairToolAnimation["Idle"].wrapMode = WrapMode.Loop;
                Quad(hairTool);
                return hairTool.gameObject;
            });
        }
        Prefab(GAME_ITEMS + "HairController", () =>
        {
            var hair = Make<HairController>("HairController");
            hair.m_HairChangeAnimation = Clips(hair, "Start", "Loop", "End");
            // Only Loop is set to loop, as with the tools' Idle.
            hair.m_HairChangeAnimation["Loop"].wrapMode = WrapMode.Loop;
            return hair.gameObject;
        });

        Prefab("Views/NecklaceStepView", () =>
        {
            var view = StepView<NecklaceStepView, NecklaceStepListener>("NecklaceStepView");
            view.m_NecklacesToCreate = new[]
            {
                new NecklaceBezierInfo
                {
                    // These four points must match the Bezier built in Chain(), so the view's
                    // necklace follows the chain's shape.
                    m_NecklaceName = "Chain_Gold",
                    m_NecklaceBezierStartPoint = new Vector3(-150f, 0f),
                    m_NecklaceBezierStartControlPoint = new Vector3(-100f, -150f),
                    m_NecklaceBezierEndControlPoint = new Vector3(100f, -150f),
                    m_NecklaceBezierEndPoint = new Vector3(150f, 0f)
                }
            };
            return view.gameObject;
        });
        Prefab("Prefabs/GameScene/Tray/BeadTray", () => Tray<BeadTrayController>("BeadTray"));
        Prefab("Prefabs/GameScene/Characters/NecklaceStand", () => NecklaceCharacter().gameObject);

        Prefab("Views/StickerStepView", () =>
        {
            var view = StepView<StickerStepView, StickerStepListener>("StickerStepView");
            view.m_OnStageManager = Make<StickerOnStageManager>("Stage", view.transform, new Vector3(0f, 0f, -2f));
            return view.gameObject;
        });

        foreach (string id in new[] { "Bead_Red", "Bead_Blue", "Bead_Gold", "Sticker_Star", "Sticker_Heart" })
        {
            Prefab(TILES + id, () =>
            {
                var tile = Make<DraggableScrollDataItem>(id);
                // Bead tiles show a Bead built here from the id, including Bead_Gold, which has no
                // bead prefab of its own. Sticker tiles show a 100 x 100 quad.
                tile.m_ToBeDisplayed = id.StartsWith("Bead") ? Bead(id) : Quad(Box(Make<Transform>(id), 100f, 100f), "_Color").gameObject;
                // Parented to the tile so the displayed object moves with it.
                tile.m_ToBeDisplayed.transform.parent = tile.transform;
                return tile.gameObject;
            });
        }
    }

    /// <summary>
    /// The necklace stand: its necklace controller with the three necklace anchors, and its
    /// Necklace part holding the necklace picture, hidden until the part is copied to the Princess.
    /// </summary>
    public static NecklaceCharacterBase NecklaceCharacter()
    {
        // Set returns its target, so the result can be kept or chained.
        var character = Set(Make<NecklaceCharacterBase>("NecklaceStand"), "m_ItemID", "NecklaceStand");
        NecklaceController controller = Make<NecklaceController>("Necklaces", character.transform, new Vector3(0f, 100f));
        // Three anchors, Anchor0 to Anchor2, under a controller raised 100 units.
        for (int i = 0; i < 3; i++)
            controller.m_NecklaceAnchor.Add(Make<Transform>("Anchor" + i, controller.transform));
        character.m_NecklaceController = controller;

        var part = Part<NecklaceStepComponent>("Necklace", character.transform, Vector3.zero, 0f);
        part.m_NecklaceImageMeshRenderer = (MeshRenderer)Quad(Make<Transform>("NecklaceImage", part.transform), "_MainTex");
        // The picture is scaled to 200 x 200 and stays inactive until the part is copied to the
        // Princess.
        part.m_NecklaceImageMeshRenderer.transform.localScale = new Vector3(200f, 200f, 1f);
        part.m_NecklaceImageMeshRenderer.gameObject.SetActive(false);
        // Sets m_Item to the picture, then m_ItemId to "NecklaceImage", on the same part.
        Set(Set(part, "m_Item", part.m_NecklaceImageMeshRenderer.gameObject), "m_ItemId", "NecklaceImage");
        return character;
    }

    /// <summary>
    /// The Princess's parts for these steps: the Necklace at her neck, and the Sticker part over
    /// her, where stickers may be dropped.
    /// </summary>
    static void NecklaceParts(Transform dynamic)
    {
        // The necklace sits 170 units up, at her neck.
        Part<NecklaceStepComponent>("Necklace", dynamic, new Vector3(0f, 170f), 0f);
        var stickers = Set(Make<StickerStepComponent>("Sticker", dynamic), "m_ID", "Sticker");
        stickers.VisibleOnStart = true;
        // Stickers are accepted over a 500 x 900 area centred on her.
        stickers.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(500f, 900f);
    }

    static GameObject Chain()
    {
        var chain = Make<Chain>("Chain_Gold");
        chain.m_Id = chain.name;
        var bezier = Make<CubicBezier>("Bezier", chain.transform);
        // The ends are at y 0 and the controls at y -150. The curve's lowest point, at t = 0.5, is
        // 0.75 * -150 = -112.5.
        bezier.m_StartPoint = Make<Transform>("Start", bezier.transform, new Vector3(-150f, 0f));
        bezier.m_StartControlPoint = Make<Transform>("StartControl", bezier.transform, new Vector3(-100f, -150f));
        bezier.m_EndControlPoint = Make<Transform>("EndControl", bezier.transform, new Vector3(100f, -150f));
        bezier.m_EndPoint = Make<Transform>("End", bezier.transform, new Vector3(150f, 0f));
        chain.m_Bezier = bezier;
        var zone = chain.gameObject.AddComponent<BoxCollider2D>();
        // The zone spans x -200 to 200 and y -180 to 60, covering the whole U.
        zone.offset = new Vector2(0f, -60f);
        zone.size = new Vector2(400f, 240f);
        chain.m_SafeZone = new Collider2D[] { zone };
        chain.m_ChainSprite = Make<BudgeSprite>("Sprite", chain.transform);
        Quad(chain.m_ChainSprite);
        return chain.gameObject;
    }

    static GameObject Bead(string id)
    {
        var bead = Make<Bead>(id);
        bead.m_Id = id;
        // A 40 x 40 box, the bead's width on the chain.
        Box(bead, 40f, 40f);
        Quad(bead);
        return bead.gameObject;
    }
}
