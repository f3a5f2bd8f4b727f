/*
 * Samples a cubic Bezier curve into a polyline and caches that polyline's length. The curve is
 * defined by four Transforms, and the samples can be shown through the required LineRenderer.
 * DrawBezier rebuilds m_Points and m_BezierLength, and every query method reads only that cache,
 * so results reflect the Transforms as of the last redraw. Redraws happen on Awake, on
 * BuildBezier, on every Update in edit mode, and in play mode only when m_SegmentsCount changes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class CubicBezier : MonoBehaviour {
    
	public Transform m_StartPoint;
	public Transform m_EndPoint;
	
	public Transform m_StartControlPoint;
	public Transform m_EndControlPoint;

	private LineRenderer m_LineRenderer;
	private float m_BezierLength;
	public int m_SegmentsCount = 100;
	public bool m_ShowPreview = true;

	private List<Vector2> m_Points = new List<Vector2>();
	private int m_LastSegmentsCount = -1;

	public float Length
	{
		get{return m_BezierLength;}
	}
	
	private void Awake()
	{
		BuildBezier();
	}
	
	private void Update()
	{
		// In play mode, moving the Transforms does not redraw; BuildBezier must be called to
		// refresh the cache.
		if (m_LastSegmentsCount != m_SegmentsCount || !Application.isPlaying)
		{
			DrawBezier();
		}
	}
	
	private void OnDestroy()
	{
		m_StartPoint = null;
		m_EndPoint = null;
		m_StartControlPoint = null;
		m_EndControlPoint = null;
	}
	
	
	//Get the position on the bezier curve [0.00, 1.00]
	public Vector3 PositionOnBezier(float ratio)
	{
		// Walks the cached segments, summing their lengths until the sum reaches ratio * Length,
		// then steps back along that segment by the overshoot. Example: ratio 0 stops on the first
		// segment with an overshoot equal to its length, so t is 1 and the start point is
		// returned. A ratio above 1 never reaches the target and yields Vector3.zero.
		float distanceFromStart = 0;
		for (int i = 0; i < m_SegmentsCount; ++i)
		{
			float distance = Mathf.Abs(Vector2.Distance(m_Points[i + 1], m_Points[i]));
			distanceFromStart += distance;
			if (distanceFromStart >= m_BezierLength * ratio)
			{
				return Vector2.Lerp(m_Points[i + 1], m_Points[i], (distanceFromStart - m_BezierLength * ratio) / distance);
			}
		}
		return Vector3.zero;
	}
	
	public float ClosestRatioOnBezier(Vector2 point)
	{
		float minDistance = float.MaxValue;
		Vector2 closestPoint = m_Points[0];
		
		foreach(Vector2 p in m_Points)
		{
			if (Vector2.Distance(point, p) < minDistance)
			{
				minDistance = Vector2.Distance(point, p);
				closestPoint = p;
			}
		}
		
		// Divides the nearest sample's index by the point count; with 100 segments (101 points),
		// sample 50 gives 50/101.
		return (float) m_Points.IndexOf(closestPoint) / (float) m_Points.Count;
	}
	
	//Get the closest position on the curve
	public Vector2 ClosestPointOnBezier(Vector2 point) 
	{
		float minDistance = float.MaxValue;
		int closestIndex = 0;
		int secondClosestIndex = 0;
		for (int i = 0; i < m_Points.Count; ++i)
		{
			if (Vector2.Distance(point, m_Points[i]) < minDistance)
			{
				minDistance = Vector2.Distance(point, m_Points[i]);
				closestIndex = i;
			}
		}
		
		// The second search skips samples equal to the closest one, so P1 and P2 span a segment of
		// nonzero length.
		minDistance = float.MaxValue;
		for (int i = 0; i < m_Points.Count; ++i)
		{
			if (Vector2.Distance(point, m_Points[i]) < minDistance 
			    && m_Points[i] != m_Points[closestIndex])
			{
				minDistance = Vector2.Distance(point, m_Points[i]);
				secondClosestIndex = i;
			}
		}
		
		Vector2 P1 = m_Points[closestIndex];
		Vector2 P2 = m_Points[secondClosestIndex];
		Vector2 P3 = point;
		
		// u is the projection of P3 onto P1→P2, measured in lengths of that segment; Vector2.Lerp
		// clamps it to [0, 1], so the result lies between the two samples.
		float u = ((P3.x - P1.x)*(P2.x - P1.x) + (P3.y - P1.y)*(P2.y - P1.y) ) / (P2 - P1).sqrMagnitude;
		
		return Vector2.Lerp(P1, P2, u);
	}

	public void BuildBezier()
	{  
		m_LineRenderer = GetComponent<LineRenderer>();
		m_LineRenderer.useWorldSpace = true;

		DrawBezier();
	}


	private void DrawBezier()
	{
		Vector3 B;
		if (m_StartPoint != null && m_StartControlPoint != null && m_EndPoint != null && m_EndControlPoint != null)
		{
			m_LineRenderer.SetVertexCount(m_SegmentsCount);
			m_LastSegmentsCount = m_SegmentsCount;
			m_Points.Clear();
			// Samples t = i / N for i below N: with N = 4 that is 0, 0.25, 0.5 and 0.75. The
			// endpoint at t = 1 is appended after the loop, giving N + 1 cached points.
			for (int i = 0; i < m_SegmentsCount; ++i)
			{
				float t = (float)i / (float) m_SegmentsCount;
				B = TelraTia.Math.Bezier.Cubic(t, m_StartPoint.position, m_StartControlPoint.position, m_EndControlPoint.position, m_EndPoint.position);
				if (m_ShowPreview)
				{
					m_LineRenderer.SetPosition(i, B);
				}
				m_Points.Add(B);
			}
			B = TelraTia.Math.Bezier.Cubic(1, m_StartPoint.position, m_StartControlPoint.position, m_EndControlPoint.position, m_EndPoint.position);
			if (m_ShowPreview)
			{
				// The renderer has only N vertices, so its last vertex is overwritten with the
				// exact endpoint.
				m_LineRenderer.SetPosition(m_SegmentsCount - 1, B);
			}
			
			m_Points.Add(B);
			m_BezierLength = BezierLength();
		}
		
		if (!m_ShowPreview)
		{
			m_LineRenderer.SetVertexCount(0);
		}
	}

	private float BezierLength()
	{
		float length = 0;
		// Sums the N chord lengths between the N + 1 cached points; every ratio is scaled against
		// this polyline length.
		for (int i = 0; i <= m_SegmentsCount - 1; ++i)
		{
			length += Mathf.Abs(Vector2.Distance(m_Points[i + 1], m_Points[i]));
		}
		return length;
	}
}
