using UnityEngine;

public static partial class Scene
{
    public const string NECKLACE_ITEMS = "Prefabs/GameScene/GameItems/Necklace/";

    /// <summary>
    /// The necklace prefabs: the chain Chain_Gold (a U of about 400 units under its origin, with a
    /// safe zone around it), the beads Bead_Red and Bead_Blue (40 units wide), the empty bead and
    /// the puff.
    /// </summary>
    public static void NecklaceItems()
    {
        Prefab(NECKLACE_ITEMS + "Chains/Chain_Gold", Chain);
        foreach (string id in new[] { "Bead_Red", "Bead_Blue", "EmptyBead" })
            Prefab(NECKLACE_ITEMS + "Beads/" + id, () => Bead(id));
        Prefab(NECKLACE_ITEMS + "Puff", () =>
        {
            var puff = new GameObject("Puff", typeof(Puff));
            puff.AddComponent<Animation>().clip = new AnimationClip("Puff", 0.3f);
            return puff;
        });
    }

    /// <summary>A character with its necklace controller and the three necklace anchors.</summary>
    public static NecklaceCharacterBase NecklaceCharacter()
    {
        var character = Make<NecklaceCharacterBase>("Princess");
        NecklaceController controller = Make<NecklaceController>("Necklaces", character.transform, new Vector3(0f, 100f));
        for (int i = 0; i < 3; i++)
            controller.m_NecklaceAnchor.Add(Make<Transform>("Anchor" + i, controller.transform));
        character.m_NecklaceController = controller;
        return character;
    }

    static GameObject Chain()
    {
        var chain = Make<Chain>("Chain_Gold");
        chain.m_Id = chain.name;
        var bezier = Make<CubicBezier>("Bezier", chain.transform);
        bezier.m_StartPoint = Make<Transform>("Start", bezier.transform, new Vector3(-150f, 0f));
        bezier.m_StartControlPoint = Make<Transform>("StartControl", bezier.transform, new Vector3(-100f, -150f));
        bezier.m_EndControlPoint = Make<Transform>("EndControl", bezier.transform, new Vector3(100f, -150f));
        bezier.m_EndPoint = Make<Transform>("End", bezier.transform, new Vector3(150f, 0f));
        chain.m_Bezier = bezier;
        var zone = chain.gameObject.AddComponent<BoxCollider2D>();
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
        Box(bead, 40f, 40f);
        Quad(bead);
        return bead.gameObject;
    }
}
