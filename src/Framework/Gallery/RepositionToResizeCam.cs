using UnityEngine;

/// <summary>
/// Keeps an object at a point of the GUI camera's view (m_ScreenAnchor, 0 to 1 across and up) plus
/// an offset in world units, whatever the screen's size; its depth stays.
/// </summary>
public class RepositionToResizeCam : MonoBehaviour
{
    public Vector2 m_ScreenAnchor = new Vector2(0.5f, 0.5f);
    public Vector2 m_Offset;

    public void Refresh()
    {
        Camera camera = CameraManager.Instance.GUICamera;
        Vector3 anchor = camera.ScreenToWorldPoint(new Vector3(m_ScreenAnchor.x * camera.pixelWidth, m_ScreenAnchor.y * camera.pixelHeight, 0f));
        transform.position = new Vector3(anchor.x + m_Offset.x, anchor.y + m_Offset.y, transform.position.z);
    }
}
