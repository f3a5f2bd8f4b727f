/*
 * One wheel entry: an id used to find the item and to name its sprite, a highlight object the
 * wheel switches on and off, and an angle written on every layout.
 */
using UnityEngine;

/// <summary>
/// Class that represents an item of the wheel.
/// </summary>
public class WheelDataItem : MonoBehaviour
{
    #region Public variables
    public GameObject m_HighLightItem;
    public GameObject m_MainImage;

    #endregion
    #region Protected variables
    [SerializeField]
    public string m_ItemId;
    /// <summary>
    /// In radians, set by PivotController to item 0's angle plus this item's steps; it is not
    /// wrapped into one turn.
    /// </summary>
    protected float m_CurrentAngle = 0.0f;
    #endregion

    #region Public methods
    public virtual void HighlightItem()
    {
        if (m_HighLightItem != null)
            m_HighLightItem.SetActive(true);
    }

    public virtual void UnhighlightItem()
    {
        if (m_HighLightItem != null)
            m_HighLightItem.SetActive(false);
    }
    #endregion

    #region Getters/Setters
    public string ItemId
    {
        get 
        { 
            return m_ItemId; 
        }
    }

    public float Angle
    {
        get
        {
            return m_CurrentAngle;
        }

        set
        {
            m_CurrentAngle = value;
        }
    }
    #endregion
}
