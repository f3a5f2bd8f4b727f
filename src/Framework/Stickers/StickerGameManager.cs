using System.Collections.Generic;
using UnityEngine;

/// <summary>What the sticker step shares: the deletion areas it lists (its tray's scroll area).</summary>
public class StickerGameManager : MonoSingleton<StickerGameManager>
{
    public List<BoxCollider> m_DeletionAreaColliders = new List<BoxCollider>();
}
