/*
 * Plays its animation on start and destroys its own GameObject once the animation stops playing.
 */
using UnityEngine;

public class Puff : MonoBehaviour
{
	protected Animation m_Animation;
	
	private void Start ()
	{
		m_Animation = GetComponent<Animation>();
		if (m_Animation != null)
		{
			m_Animation.Play();
		}
	}

	private void Update ()
	{
		if (!m_Animation.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
