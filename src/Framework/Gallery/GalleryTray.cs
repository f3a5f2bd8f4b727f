using System;
using UnityEngine;

/// <summary>
/// The gallery's touch area over its scroll data: a drag turns the pages (the cells snap into place
/// on release); a tap on a shown photo calls m_OnGalleryItemTapAction with it.
/// </summary>
public class GalleryTray : MonoBehaviour, ITouchable
{
    /// <summary>Screen pixels a finger may move and still tap.</summary>
    private const float TAP_DISTANCE = 20f;

    public GalleryScrollData m_ScrollData;
    public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface1;
    public Action<GalleryItemData> m_OnGalleryItemTapAction;

    private TouchableComponent m_TouchComponent;
    private float m_DragDistance;

    protected void OnEnable()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected void OnDisable()
    {
        m_TouchComponent.UnregisterTouchComponent();
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        m_DragDistance = 0f;
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        m_DragDistance += evt.deltaPosition.magnitude;
        float delta = WorldPoint(evt.position).x - WorldPoint(evt.position - evt.deltaPosition).x;
        m_ScrollData.ScrollTo(m_ScrollData.transform.localPosition.x + delta);
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_DragDistance > TAP_DISTANCE)
        {
            float spacing = m_ScrollData.m_CellSpacing;
            m_ScrollData.ScrollTo(Mathf.Round(m_ScrollData.transform.localPosition.x / spacing) * spacing);
        }
        else if (m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
        {
            GalleryScrollDataCellItem item = m_ScrollData.ItemAt(WorldPoint(evt.position));

            if (item != null && m_OnGalleryItemTapAction != null)
                m_OnGalleryItemTapAction(item.GalleryItem);
        }
    }

    private static Vector3 WorldPoint(Vector2 screenPosition)
    {
        return CameraManager.Instance.GUICamera.ScreenToWorldPoint(screenPosition);
    }
}
