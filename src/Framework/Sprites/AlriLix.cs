using UnityEngine;

/// <summary>A sprite of the interface, drawn by the renderer beside it.</summary>
public class AlriLix : MonoBehaviour
{
}
