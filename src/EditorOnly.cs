/*
 * Removes its whole game object as soon as it wakes.
 */
using UnityEngine;

public class EditorOnly : MonoBehaviour {
	void Awake()
	{
		DestroyImmediate(gameObject);
	}
}
