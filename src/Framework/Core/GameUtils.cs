using UnityEngine;

/// <summary>Small helpers the game's scripts share.</summary>
public static class GameUtils
{
    /// <summary>Puts the object and everything below it, inactive parts too, on the named layer.</summary>
    public static void SetLayerRecursively(string layerName, Transform root)
    {
        int layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
            child.gameObject.layer = layer;
    }
}
