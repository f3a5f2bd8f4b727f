using UnityEngine;

/// <summary>
/// One instance per game: the first read of Instance finds the one in the scene or creates it on
/// a GameObject of its own. A destroyed instance is replaced on the next read.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    /// <summary>True while the game holds none: one that a scene holds counts, read or not.</summary>
    public static bool IsInstanceNull
    {
        get { return m_Instance == null && FindObjectOfType<T>() == null; }
    }

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();

                if (m_Instance == null)
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return m_Instance;
        }
    }
}
