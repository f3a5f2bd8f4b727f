/*
 * Holds the data for one chain: a cubic Bezier curve, a usable ratio range on it that defaults to
 * the whole curve (0 to 1), optional 2D safe-zone colliders, a sprite and an id.
 */
using UnityEngine;

public class Chain : MonoBehaviour
{
	#region Enums
	public enum eAlignment
	{
		LEFT_OR_TOP,
		MIDDLE,
		RIGHT_OR_BOTTOM
	}
	#endregion

	#region Constants
	private const float MIN_RATIO = 0f;
	private const float MAX_RATIO = 1f;
	private const float BEAD_SPEED_MODIFIER = 1f;
	#endregion

	#region Inspector Fields
	public Chain.eAlignment m_Alignment = Chain.eAlignment.MIDDLE;
	public float m_BeadSpeedModifier = BEAD_SPEED_MODIFIER;
	#endregion

	#region Public Fields
	public CubicBezier m_Bezier;
	public Collider2D[] m_SafeZone;
	public float m_MinRatio = MIN_RATIO;
	public float m_MaxRatio = MAX_RATIO;
	public BudgeSprite m_ChainSprite;
	public string m_Id;
	#endregion

	#region Unity Lifecycle Methods
	private void OnDestroy()
	{
		m_Bezier = null;
		m_SafeZone = null;
		m_ChainSprite = null;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		// Marks both ends of the usable range in the editor, so m_Bezier must be assigned for
		// gizmos to draw.
		Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MinRatio), 5f);
		Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MaxRatio), 5f);
	}
	#endregion

	#region Public Methods
	public void BuildBezier()
	{
		m_Bezier.BuildBezier();
	}

	public bool IsInSafeZone(Vector2 position)
	{
		// An empty safe-zone array gives false; the first collider containing the point returns
		// true.
		if (m_SafeZone.Length > 0)
		{
			foreach (Collider2D safeZone in m_SafeZone)
			{
				if (safeZone.OverlapPoint(position))
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion
}
