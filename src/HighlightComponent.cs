/*
 * Shows or hides a highlight by turning this object's renderer on or off, and starts hidden from
 * Awake.
 */
using UnityEngine;

public class HighlightComponent : MonoBehaviour
{
	protected virtual void Awake()
	{
		Unhighlight();
	}

	public virtual void Highlight()
	{
		if(this.renderer != null)
		{
			this.renderer.enabled = true;
		}
	}

	public virtual void Unhighlight()
	{
		if(this.renderer != null)
		{
			this.renderer.enabled = false;
		}
	}
}
