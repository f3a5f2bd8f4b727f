/*
 * Draws a straight line under a TextMesh along the bottom of its renderer bounds, from the left
 * edge to the right edge at z 0.
 */
using UnityEngine;

public class Underline : MonoBehaviour
{
  	[SerializeField]
	protected TextMesh m_Text;
	LineRenderer m_LineRenderer;
	
	public void Awake()
	{
		m_LineRenderer = gameObject.GetComponent<LineRenderer>();
	}
	public void SetLine()
	{
		Vector3 pos1 = m_Text.renderer.bounds.min;
		pos1.z = 0;
		Vector3 pos2 = new Vector3(m_Text.renderer.bounds.max.x, pos1.y,0);
		m_LineRenderer.SetPosition(0, pos1);	
		m_LineRenderer.SetPosition(1, pos2);	
	}

}
