using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    const string GAME_ITEMS = "Prefabs/GameScene/GameItems/";
    static readonly string[] TONES = { "_BaseColor", "_HighlightColor", "_OutlineColor" };

    /// <summary>
    /// The flow's persistent character, "Characters/Princess", and the game items its card and its
    /// selection steps load: dresses, bottoms, shoes, gems, wings, face shapes, arms and hairdos.
    /// </summary>
    public static void Character()
    {
        foreach (string id in new[] { "Princess", "WingsPayoff", "FullView" })
            Prefab("Prefabs/GameScene/Characters/" + id, () => Princess(id));
        foreach (string id in new[] { "Dress_01", "Dress_02", "Dress_Gold", "Dress_Mermaid_01", "SuperheroSuit02" })
            Prefab(GAME_ITEMS + "Dresses/" + id, () => Dress(id));
        Prefab(GAME_ITEMS + "Bottom/Legs", () => Legs(null).transform.parent.gameObject);
        Prefab(GAME_ITEMS + "Bottom/MermaidTail", () => Colorable<BottomColorableItem>("MermaidTail", null, TONES).gameObject);
        foreach (string id in new[] { "Shoes_01", "Shoes_02" })
            Prefab(GAME_ITEMS + "Shoes/" + id, () => Shoe(id));
        foreach (string id in new[] { "Gem_Ruby", "Gem_Emerald" })
            Prefab(GAME_ITEMS + "Gems/" + id, () => Colorable<ColorableSelection>(id, null, TONES).gameObject);
        foreach (string id in new[] { "Wings_01", "SuperheroCape_01" })
            Prefab(GAME_ITEMS + "Wings/" + id, () => Wings(id));
        foreach (string face in Names(typeof(RalvovikCharacter.eFaceTypes)))
            Prefab(GAME_ITEMS + "FaceShapes/" + face + "/" + face, () => Skin(face, null).gameObject);
        foreach (string bust in Names(typeof(RalvovikCharacter.eBustType)))
            Prefab(GAME_ITEMS + "Arms/Arms_" + bust, () => Skin("Arms_" + bust, null).gameObject);
        foreach (string hair in Names(typeof(HairCustomizationComponent.eHairType)))
            Prefab(GAME_ITEMS + "Hair/" + hair, () => Colorable<ColorableSelection>(hair, null, "_Color", "_RampTex").gameObject);
    }

    /// <summary>
    /// The doll: skin sprites, head and arm anchors, and one part per componentType of the flow
    /// (Dress; Bottom holding the Legs, whose Shoes part is nested; three Tiara anchors; Wings;
    /// Hair), under the Dynamic parent with the zoom targets.
    /// </summary>
    static GameObject Princess(string id)
    {
        var princess = Set(Make<RalvovikCharacter>(id), "m_ItemID", id);
        Transform dynamic = Make<Transform>("Dynamic", princess.transform);
        Set(princess, "m_DynamicObjectParent", dynamic.gameObject);
        Set(princess, "m_StaticObjectParent", Make<Transform>("Static", princess.transform).gameObject);
        foreach (var target in new[] { ("Body", 0f), ("Tail", -350f), ("Feet", -450f) })
            Make<StepTarget>(target.Item1, dynamic, new Vector3(0f, target.Item2)).m_TargetTag = target.Item1;

        princess.m_SkinElements.Add(Make<BudgeSprite>("Body", dynamic));
        princess.m_SkinOutLineElements.Add(Make<BudgeSprite>("BodyOutline", dynamic));
        Quad(princess.m_SkinElements[0], TONES);
        Quad(princess.m_SkinOutLineElements[0], TONES);
        princess.m_HeadAnchor = Make<Transform>("Head", dynamic, new Vector3(0f, 250f));
        princess.m_ArmAnchor = Make<Transform>("Arms", dynamic, new Vector3(0f, 50f));
        princess.m_ArmPrefabPath = "GameItems/Arms/";
        princess.m_ArmObject = Skin("Arms_Standard", princess.m_ArmAnchor);

        var dress = Part<DressSelectionComponent>("Dress", dynamic, new Vector3(0f, -50f), 300f);
        var bottom = Part<BottomSelectionStepComponent>("Bottom", dynamic, new Vector3(0f, -350f), 200f);
        ShoeSelectionStepComponent shoes = Legs(bottom.transform);
        Set(Set(Set(bottom, "m_Item", shoes.transform.parent.gameObject), "m_ItemId", "Legs"), "m_Available", false);
        Set(Set(bottom, "m_DefaultLeg", shoes.DefaultLegs), "m_AlternativeLeg", shoes.AlternativeLegs);
        bottom.m_DressComponent = dress;
        dress.m_BottomComponent = bottom;
        princess.m_BottomSelectionComponent = bottom;

        foreach (float x in new[] { -40f, 0f, 40f })
        {
            var gem = Part<GemSelectionStepComponent>("Tiara", dynamic, new Vector3(x, 360f), 40f);
            gem.m_TiaraColor = new Color(1f, 0.84f, 0f);
            gem.m_Hint = Make<GemHint>("Hint", gem.transform);
            gem.m_Hint.m_MainHintAnimation = Clips(gem.m_Hint, "Hint");
            gem.m_Hint.m_HintAnimations = new List<Animation> { gem.m_Hint.m_MainHintAnimation };
            gem.m_Hint.gameObject.SetActive(false);
        }

        princess.m_WingSelectionComponent = Part<WingsSelectionStepComponent>("Wings", dynamic, new Vector3(0f, 100f), 500f);
        princess.m_WingSelectionComponent.VisibleOnStart = false;
        princess.m_HairComponent = Set(Part<HairCustomizationComponent>("Hair", dynamic, new Vector3(0f, 280f), 0f), "m_CopyPath", "GameItems/Hair/");
        princess.m_HairComponent.m_HairSparkles = new ParticleSystem[0];
        NecklaceParts(dynamic);
        ColoringParts(dynamic, princess.m_WingSelectionComponent.transform);
        return princess.gameObject;
    }

    /// <summary>A part shown on start, with the serialized values an inspector would hold, and a drop zone when it has a size.</summary>
    static T Part<T>(string id, Transform parent, Vector3 position, float size) where T : SelectionStepComponent
    {
        T part = Set(Set(Make<T>(id, parent, position), "m_ID", id), "m_ItemId", string.Empty);
        part.m_SelectionParticleSystems = new ParticleSystem[0];
        part.VisibleOnStart = true;
        if (size > 0f)
            Box(part, size, size);
        return part;
    }

    /// <summary>An item whose own renderer, with the given material properties, takes its colour.</summary>
    static T Colorable<T>(string name, Transform parent, params string[] properties) where T : ColorableSelection
    {
        T colorable = Make<T>(name, parent);
        colorable.m_ColorableObjects.Add(Quad(colorable, properties));
        return colorable;
    }

    /// <summary>A face shape or arms: a skin-coloured renderer and its outline.</summary>
    static SkinColorableSelection Skin(string name, Transform parent)
    {
        var skin = Colorable<SkinColorableSelection>(name, parent, TONES);
        skin.m_OutlineColorableObjects.Add(Quad(Make<Transform>("Outline", skin.transform), TONES));
        return skin;
    }

    /// <summary>A dress with a skirt piece that shows over legs and hides over a tail.</summary>
    static GameObject Dress(string id)
    {
        var dress = Colorable<DressItem>(id, null, TONES);
        dress.m_DressBottomItems.Add(Make<Transform>("Skirt", dress.transform, new Vector3(0f, -200f)).gameObject);
        return dress.gameObject;
    }

    /// <summary>The Legs item: both leg pairs (the alternative one for mermaid dresses) and the Shoes part on them.</summary>
    static ShoeSelectionStepComponent Legs(Transform parent)
    {
        var legs = Make<BottomColorableItem>("Legs", parent);
        var shoes = Part<ShoeSelectionStepComponent>("Shoes", legs.transform, new Vector3(0f, -100f), 100f);
        Renderer standard = Quad(Make<Transform>("Default_Legs", legs.transform), TONES);
        Renderer alternative = Quad(Make<Transform>("Alternative_Legs", legs.transform), TONES);
        alternative.gameObject.SetActive(false);
        legs.m_ColorableObjects.AddRange(new[] { standard, alternative });
        return Set(Set(shoes, "m_DefaultLegs", standard.gameObject), "m_AlternativeLegs", alternative.gameObject);
    }

    /// <summary>A pair of shoes: two feet and, per foot, the anchors on the default and the alternative legs.</summary>
    static GameObject Shoe(string id)
    {
        var shoe = Make<ShoeItem>(id);
        foreach (string side in new[] { "Left", "Right" })
        {
            float x = side == "Left" ? -1f : 1f;
            Set(shoe, "m_" + side + "DefaultAnchor", Make<Transform>(side + "DefaultAnchor", shoe.transform, new Vector3(40f * x, 0f)));
            Set(shoe, "m_" + side + "AlternativeAnchor", Make<Transform>(side + "AlternativeAnchor", shoe.transform, new Vector3(20f * x, 0f)));
            Set(shoe, "m_" + side + "Foot", Make<Transform>(side + "Foot", shoe.transform).gameObject);
        }
        return shoe.gameObject;
    }

    /// <summary>Wings open and close and fold onto each other (the right one drawn mirrored); a cape has no wings.</summary>
    static GameObject Wings(string id)
    {
        var item = Colorable<WingsItem>(id, null, TONES);
        if (id.StartsWith("Wings"))
        {
            item.m_LeftWing = Make<Transform>("LeftWing", item.transform, new Vector3(-100f, 0f)).gameObject;
            item.m_RightWing = Make<Transform>("RightWing", item.transform, new Vector3(100f, 0f)).gameObject;
            item.m_RightWing.transform.localScale = new Vector3(-1f, 1f, 1f);
            item.m_WingWidth = 200f;
            item.m_WingAnimations = Clips(item, "OpenWings", "CloseWings");
        }
        return item.gameObject;
    }

    /// <summary>An Animation holding half-second clips of the given names, the last one its default clip; the idle and loop ones loop.</summary>
    static Animation Clips(Component owner, params string[] names)
    {
        var animation = owner.gameObject.AddComponent<Animation>();
        foreach (string name in names)
            animation.AddClip(animation.clip = new AnimationClip(name, 0.5f, name == "Loop" || name.IndexOf("idle", StringComparison.OrdinalIgnoreCase) >= 0 ? WrapMode.Loop : WrapMode.Once), name);
        return animation;
    }

    /// <summary>The asset names of an enum's values: POSE1 gives Pose1.</summary>
    static IEnumerable<string> Names(Type enumType)
    {
        foreach (string name in Enum.GetNames(enumType))
            yield return GameEnums.EnumToAssetName(name);
    }
}
