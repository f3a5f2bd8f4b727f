using UnityEngine;
using Fabrik.Core;

/// <summary>
/// Keeps the particles at the coloured object's x/y position after reparenting them higher in the
/// hierarchy.
/// </summary>
public class BrushParticleSystem : MonoBehaviour
{
	public Transform m_TopMostParent = null;

	private Transform m_OriginalParent = null;
	private ParticleSystem[] m_ParticleSystems = null;

	private void Start ()
	{
		// Memory catches
		m_ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		m_OriginalParent = transform.parent;
		if(m_OriginalParent != null && m_TopMostParent != null)
		{
			// Check if top most parent is different than the original to avoid referencing itself
			if(m_OriginalParent == m_TopMostParent)
			{
				// If the given top parent is already the parent, the object moves one level
				// further up.
				transform.parent = m_OriginalParent.parent;
			}
			// If they are are different then set the top most parent
			else
			{
				transform.parent = m_TopMostParent;
			}
		}
	}

	private void Update ()
	{
		// Dont do anything during the pause process
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		// Follow the source (object being colored) in X and Y axes.
		// NOTE: We do not copy source's Z axis to your PS as we don't want the PS to be clipped
		//			behind planes or other objects.
		if(m_OriginalParent != null)
		{
			transform.position = new Vector3(m_OriginalParent.position.x, m_OriginalParent.position.y, transform.position.z);

			// Check if the particle system is enabled
			foreach(ParticleSystem ps in m_ParticleSystems)
			{
				// Emission follows the source's own active flag. Inactive ancestors are ignored.
				ps.enableEmission = m_OriginalParent.gameObject.activeSelf;
			}
		}
	}
}
