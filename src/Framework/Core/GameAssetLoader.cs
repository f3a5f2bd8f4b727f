using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Instantiates game items from the prefabs under Resources/Prefabs/GameScene/, by folder and name.
/// </summary>
public static class GameAssetLoader
{
    public const string ASSET_ROOT = "Prefabs/GameScene/";

    /// <summary>A new instance of the prefab, as its T component; null when there is no such prefab, or it has no T.</summary>
    public static T LoadAssetItem<T>(string name, string folder = "") where T : Component
    {
        return LoadAssetItem(typeof(T), name, folder) as T;
    }

    /// <summary>A new instance of the prefab: its component of the given type, or the GameObject itself when no type is given.</summary>
    public static object LoadAssetItem(Type type, string name, string folder)
    {
        GameObject prefab = Resources.Load(Path.Combine(ASSET_ROOT, folder ?? string.Empty, name), typeof(GameObject)) as GameObject;

        if (prefab == null)
        {
            Debug.LogWarning("No game item named " + name + " in " + folder);
            return null;
        }

        GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab);
        item.name = prefab.name;

        if (type == null || type == typeof(GameObject))
            return item;

        Component component = item.GetComponent(type);

        if (component == null)
            UnityEngine.Object.Destroy(item);

        return component;
    }
}
