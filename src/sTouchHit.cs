/*
 * Records which transform a touch hit and how far away it is, from 3D or 2D hits.
 */
using UnityEngine;

public struct sTouchHit
{
	public sTouchHit(RaycastHit hit)
	{
		m_ColliderTransform = hit.collider.transform;
		m_Distance = hit.distance;
	}
	public sTouchHit(Collider2D hit, Camera camera)
	{
		m_ColliderTransform = hit.transform;
		// Distance here is the world z gap from camera to object: object z 0 and camera z -10 give
		// 10.
		m_Distance = hit.transform.position.z - camera.transform.position.z;
	}
	public Transform ColliderTransform { get { return m_ColliderTransform; } }
	public float Distance { get { return m_Distance; } }
	Transform m_ColliderTransform;
	float m_Distance;
}
