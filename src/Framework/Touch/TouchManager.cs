using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the touches each frame and hands them to the registered handlers. A touch begins on the
/// handlers whose object holds a collider under the finger, seen through any camera: by priority,
/// then nearest first, until one that swallows claims it. Moves and the end go to the handlers
/// that claimed the touch.
/// </summary>
public class TouchManager : MonoSingleton<TouchManager>
{
    private readonly List<TouchHandler> m_Handlers = new List<TouchHandler>();

    public void AddHandler(TouchHandler handler)
    {
        m_Handlers.Add(handler);
    }

    public void RemoveHandler(TouchHandler handler)
    {
        m_Handlers.Remove(handler);
    }

    protected void Update()
    {
        m_Handlers.RemoveAll(h => h.Target == null);

        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    Begin(touch);
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    foreach (TouchHandler handler in Claiming(touch))
                        handler.Move(touch);
                    break;
                default:
                    foreach (TouchHandler handler in Claiming(touch))
                        handler.End(touch, touch.phase == TouchPhase.Canceled);
                    break;
            }
        }
    }

    private List<TouchHandler> Claiming(Touch touch)
    {
        return m_Handlers.Where(h => h.IsClaiming(touch.fingerId)).ToList();
    }

    private void Begin(Touch touch)
    {
        List<sTouchHit> hits = HitTest(touch.position);

        var candidates = m_Handlers
            .Where(h => h.Target.gameObject.activeInHierarchy)
            .Select(h => new { Handler = h, Hit = hits.FirstOrDefault(hit => hit.ColliderTransform.IsChildOf(h.Target)) })
            .Where(c => c.Hit.ColliderTransform != null)
            .OrderBy(c => c.Handler.TouchPriority)
            .ThenBy(c => c.Hit.Distance)
            .ToList();

        foreach (var candidate in candidates)
        {
            if (candidate.Handler.Begin(touch) && candidate.Handler.m_swallowsTouches)
                break;
        }
    }

    /// <summary>Every collider under the screen point, through every camera, nearest first.</summary>
    private static List<sTouchHit> HitTest(Vector2 screenPosition)
    {
        List<sTouchHit> hits = new List<sTouchHit>();

        foreach (Camera camera in Camera.allCameras.OrderByDescending(c => c.depth))
        {
            foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPosition), camera.farClipPlane, camera.cullingMask))
                hits.Add(new sTouchHit(hit));

            foreach (Collider2D hit in Physics2D.OverlapPointAll(camera.ScreenToWorldPoint(screenPosition)))
                hits.Add(new sTouchHit(hit, camera));
        }

        return hits.OrderBy(h => h.Distance).ToList();
    }
}
