using UnityEngine;

/// <summary>The object activation calls of the engine's older versions, on the current ones.</summary>
public static class GameObjectPre4Support
{
    public static void SetActivePre4(GameObject gameObject, bool active)
    {
        gameObject.SetActive(active);
    }
}
