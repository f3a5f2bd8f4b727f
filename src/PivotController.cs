/*
 * Spreads the wheel items evenly around a circle centered on this object and treats whichever item
 * sits nearest m_StartingPosition as selected. InitItems builds the items from tray data and then
 * calls Initialize, which derives the radius, spacing and reference angle and does the first
 * layout. Every turn ends in UpdateItemPositions, whether it is applied at once through RotateBy
 * and SnapTo or spread over frames through ScrollTo and Update. UpdateItemPositions moves and
 * turns the items and then rechecks which item is nearest; a change highlights that item, notifies
 * observers and plays a sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PivotController : SubjectObserver
{
    /// <summary>
    /// Sent to observers through NotifyObservers; OnItemSelected is raised by
    /// RetrieveCurrentItemIndex whenever the nearest item changes.
    /// </summary>
    public enum eWheenEvents
    {
        OnItemSnapped = 0,
        OnItemSelected
    }

    #region Constants
    protected const float SCROLLING_DEGREES_PER_SEC = 180.0f;
    protected const string SCROLLITEM_PREFAB_PREFIX = "Tray/ScrollDataItem/";
    protected const string SPRITE_DATA_PATH_PREFIX = "SpriteCollections/Tray/Icons/";

    private const string WHEEL_SCROLLED_SFX_PATH = "Ralvovik_Tray_SFX_WheelScrolled";
    #endregion

    #region Public variables
    public Transform m_StartingPosition;
    #endregion

    #region Protected variables
    [SerializeField]
    protected List<WheelDataItem> m_DataItems = new List<WheelDataItem>();
    /// <summary>
    /// -1 means nothing is selected yet, so the first layout always counts as a change and raises a
    /// selection.
    /// </summary>
    protected int m_CurrentIndex = -1;

    /// <summary>
    /// Set by Initialize. Angles are in radians: m_CurrentAngle is item 0's angle, and
    /// m_InitialAngle is the direction of m_StartingPosition from the center.
    /// </summary>
    protected float m_Radius;
    protected float m_AngleBetweenItems;
    protected float m_CurrentAngle;
    protected float m_InitialAngle;

    protected bool m_RotateItems = true;
    protected bool m_IsScrolling;
    protected float m_ScrollBy;
    /// <summary>
    /// Number of full turns in the intro spin; while it is above zero it also multiplies the scroll
    /// speed.
    /// </summary>
    protected int m_DemoSpins;
    protected bool m_RandomSelection;
    public bool m_FaceOppositeDirection = true;
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Turns the wheel forward each frame by at most the remaining m_ScrollBy and does nothing
    /// while the game is paused. A demo of n spins runs at 180n degrees per second over 360n
    /// degrees, so every demo lasts two seconds.
    /// </summary>
    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_IsScrolling)
        {
            float degreesThisFrame = SCROLLING_DEGREES_PER_SEC * Time.deltaTime;
            if(m_DemoSpins > 0)
                degreesThisFrame *= m_DemoSpins;

            float currentScroll = Mathf.Min(degreesThisFrame, m_ScrollBy);
            RotateBy( currentScroll * Mathf.Deg2Rad);
            m_ScrollBy -= currentScroll;
            if (m_ScrollBy <= 0)
            {
                m_IsScrolling = false;
                m_DemoSpins = 0;
            }
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Only the first ScrollDatas entry is read, and locked item ids are skipped with a warning, so
    /// the wheel can hold fewer items than the data lists. The rotation, demo and random flags are
    /// taken only when that entry has items. Initialize runs in every case.
    /// </summary>
    public virtual void InitItems(CircularTrayData circularTrayData)
    {
        m_DataItems.Clear();
        BudgeSpriteAtlasData iconAtlas = null;
        StepScrollData scrollData = circularTrayData.ScrollDatas.ElementAt(0).Value;
        if (!string.IsNullOrEmpty(scrollData.IconAtlasPath))
        {
            iconAtlas = LoadIconAtlas(scrollData.IconAtlasPath);
        }

        if (scrollData != null && scrollData.ScrollItems != null && scrollData.ScrollItems.Count > 0)
        {
            m_RotateItems = circularTrayData.TrayItemRotation;
            m_DemoSpins = circularTrayData.TrayDemoSpins;
            m_RandomSelection = circularTrayData.TrayRandomSelection;

            foreach (StepScrollData.sScrollItem scrollItem in scrollData.ScrollItems)
            {
                if (!GenericFunctions.IsItemUnlocked(scrollItem.m_ItemId))
                {
                    Debug.LogWarning(scrollItem.m_ItemId + "is locked");
                    continue;
                }
                // Parenting to the wheel makes the localPosition set during layout relative to the
                // center.
                WheelDataItem wheelDataItem = GameAssetLoader.LoadAssetItem<WheelDataItem>(scrollData.ScrollItemPrefab, SCROLLITEM_PREFAB_PREFIX);
                wheelDataItem.transform.parent = this.transform;
                wheelDataItem.m_ItemId = scrollItem.m_ItemId;
                m_DataItems.Add(wheelDataItem);

                if (iconAtlas != null)
                {
                    UpdateItem(wheelDataItem, iconAtlas);
                }

                // Channels are stored as 0-255 values; dividing by 255 maps 255, 128, 0 to about
                // 1, 0.502, 0.
                if (wheelDataItem is ColorWheelDataItem)
                {
                    (wheelDataItem as ColorWheelDataItem).ItemColor = new Color(
                            scrollItem.m_R/255f,
                            scrollItem.m_G/255f,
                            scrollItem.m_B/255f
                            );
                }
            }
        }
        Initialize();
    }

    /// <summary>
    /// Must run after m_DataItems is filled, because the spacing depends on the item count and the
    /// selection depends on the laid-out positions.
    /// </summary>
    public virtual void Initialize()
    {
        // Precompute the distribution of items in the wheel
        m_AngleBetweenItems = 360.0f / (float)m_DataItems.Count * Mathf.Deg2Rad;

        // Calculate the radius of our circle using the distance between the starting position and the center
        m_Radius = Vector2.Distance(new Vector2(m_StartingPosition.position.x, m_StartingPosition.position.y), new Vector2(this.transform.position.x, this.transform.position.y));

        // We need to find the angle between the starting position and the center. We will use this angle as our reference
        m_InitialAngle = Mathf.Atan2(m_StartingPosition.position.y - this.transform.position.y, m_StartingPosition.position.x - this.transform.position.x);
        m_CurrentAngle = m_InitialAngle;

        if (m_RandomSelection)
        {
            // Integer Random.Range excludes its upper bound, so the offset is a whole number of
            // steps from 0 to Count-1. For example, an offset of 2 steps on 6 items puts item 4 at
            // the start position.
            m_CurrentAngle = (Random.Range(0, m_DataItems.Count) * m_AngleBetweenItems) + m_InitialAngle;
        }

        // Update all items so that they are perfectly positioned in the wheel
        UpdateItemPositions();

        if (m_DemoSpins > 0)
        {
            RotationDemo();
        }
    }

    public WheelDataItem GetCurrentDataItem()
    {
        return m_DataItems[m_CurrentIndex];
    }

    public virtual void RotateBy(float angle)
    {
        // C#'s % keeps the sign of the left operand, so the result stays between minus and plus
        // two pi. For example, 7 becomes about 0.717 and -7 about -0.717, which place the items
        // the same as the unwrapped values.
        m_CurrentAngle += angle;

        // Stay in bound of the circle
        m_CurrentAngle = m_CurrentAngle % (Mathf.PI * 2.0f);

        UpdateItemPositions();
    }

    /// <summary>
    /// Item angles are m_CurrentAngle plus index times spacing, so turning by the gap to
    /// m_InitialAngle leaves that item exactly at the starting position, where it becomes the
    /// nearest item.
    /// </summary>
    public virtual void SnapTo(int index)
    {
        float itemAngle = m_DataItems[index].Angle;

        // Rotate to offset between current and desired angle
        RotateBy(m_InitialAngle - itemAngle);
    }

    public virtual void SnapTo(string itemId)
    {
        // FindIndexOfID returns 0 for an unknown id, so an unknown id snaps to the first item.
        SnapTo(FindIndexOfID(itemId));
    }

    /// <summary>
    /// Only prepares the turn; Update performs it. For example, a start at 90 degrees and an item
    /// at 120 degrees give -30, which Repeat turns into a 330 degree forward scroll.
    /// </summary>
    public virtual void ScrollTo(int index)
    {
        // Get the angle of the requested item
        float itemAngle = m_DataItems[index].Angle;

        //Difference between itemAngle and m_InitialAngle is the angle to move, as a forward turn
        //under 360 degrees since Update only turns forward
        m_ScrollBy = Mathf.Repeat((m_InitialAngle - itemAngle) * Mathf.Rad2Deg, 360f);
        m_IsScrolling = true;
    }

    public virtual void ScrollTo(string itemId)
    {
        ScrollTo(FindIndexOfID(itemId));
    }

    public virtual void Scroll360()
    {
        m_ScrollBy = 360;
        m_IsScrolling = true;
    }

    public virtual void StopScrolling()
    {
        m_IsScrolling = false;
    }

    public virtual void SnapToClosest()
    {
        SnapTo(FindClosestItem());
    }

    public virtual void ScrollToClosest()
    {
        ScrollTo(FindClosestItem());
    }

    public virtual void SnapToPrevious()
    {
        if (m_CurrentIndex - 1 < 0)
        {
            SnapTo(m_DataItems.Count - 1);
        }
        else
        {
            SnapTo(m_CurrentIndex - 1);
        }
    }

    public virtual void SnapToNext()
    {
        if (m_CurrentIndex + 1 >= m_DataItems.Count)
        {
            SnapTo(0);
        }
        else
        {
            SnapTo(m_CurrentIndex + 1);
        }
    }

    public virtual int GetCurrentIndex()
    {
        return FindClosestItem();
    }

    public virtual int GetIndexByColor(Color color)
    {
        for (int i = 0; i < m_DataItems.Count; i++)
        {
            if (m_DataItems[i] is ColorWheelDataItem &&
                    (m_DataItems[i] as ColorWheelDataItem).ItemColor == color)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Places item i at m_CurrentAngle plus i steps on the circle and stores that angle on the
    /// item, where SnapTo and ScrollTo later read it.
    /// </summary>
    protected virtual void UpdateItemPositions()
    {
        for (int i = 0; i < m_DataItems.Count; i++)
        {
            // Calculate the position of all the items
            float angle = m_CurrentAngle + (i * m_AngleBetweenItems);
            m_DataItems[i].Angle = angle;
            m_DataItems[i].transform.localPosition = new Vector3(m_Radius * Mathf.Cos(angle), m_Radius * Mathf.Sin(angle), 0.0f);

            if (m_FaceOppositeDirection)
            {
                // Calculate the angle between the item and the center of the circle to apply the same angle to the horizontal and vertical sides of the item
                float itemRotationAngle = Vector2.Angle(new Vector2(-1.0f, 0.0f), new Vector2(m_DataItems[i].transform.localPosition.x, m_DataItems[i].transform.localPosition.y));
                if (m_RotateItems)
                {
                    if (m_DataItems[i].transform.localPosition.y > 0.0f)
                    {
                        m_DataItems[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - itemRotationAngle);
                    }
                    else
                    {
                        m_DataItems[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, itemRotationAngle);
                    }
                }
            }
        }
        OnItemRepositioned();
    }

    protected virtual void OnItemRepositioned()
    {
        RetrieveCurrentItemIndex();
    }

    /// <summary>
    /// Acts only when the nearest item differs, so a continuous drag raises one highlight, one
    /// notification and one sound per change rather than per frame.
    /// </summary>
    protected virtual void RetrieveCurrentItemIndex()
    {
        int newIndex = FindClosestItem();
        if (newIndex != m_CurrentIndex)
        {
            m_CurrentIndex = newIndex;

            // Highlight current DataItem
            HighlightItem(newIndex);
            NotifyObservers(PivotController.eWheenEvents.OnItemSelected);
            AudioManager.Instance.PlaySFX(WHEEL_SCROLLED_SFX_PATH);
        }
    }

    protected virtual int FindIndexOfID(string itemID)
    {
        for (int i = 0; i < m_DataItems.Count; ++i)
        {
            if (m_DataItems[i].ItemId == itemID)
            {
                return i;
            }
        }
        return 0;
    }
    
    protected virtual void HighlightItem(int index)
    {
        for (int i = 0; i < m_DataItems.Count; i++)
        {
            if (i == index)
            {
                m_DataItems[i].HighlightItem();
            }
            else 
            {
                m_DataItems[i].UnhighlightItem();
            }
        }
    }

    /// <summary>
    /// Compares world XY distances to m_StartingPosition. The strict comparison keeps the lower
    /// index on ties, and an empty wheel returns 0.
    /// </summary>
    protected virtual int FindClosestItem()
    {
        int closestItem = 0;
        float closestItemDistance = float.MaxValue;
        for (int i = 0; i < m_DataItems.Count; ++i)
        {
            float distance = Vector2.Distance(new Vector2(m_StartingPosition.position.x, m_StartingPosition.position.y), new Vector2(m_DataItems[i].transform.position.x, m_DataItems[i].transform.position.y));
            if (distance < closestItemDistance)
            {
                closestItem = i;
                closestItemDistance = distance;
            }
        }
        return closestItem;
    }

    protected virtual BudgeSpriteAtlasData LoadIconAtlas(string spriteAtlasPathSuffix)
    {
        string actualSpriteAtlasPath = SPRITE_DATA_PATH_PREFIX + spriteAtlasPathSuffix;
        return Resources.Load(actualSpriteAtlasPath, typeof(BudgeSpriteAtlasData)) as BudgeSpriteAtlasData;
    }

    // Update the sprite collections for the wheel data items
    protected virtual void UpdateItem(WheelDataItem wheelDataItem, BudgeSpriteAtlasData spriteAtlasData)
    {
        if (wheelDataItem.m_MainImage != null &&
            wheelDataItem.m_MainImage.GetComponent<BudgeSprite>() != null)
        {
            BudgeSprite budgeSprite = wheelDataItem.m_MainImage.GetComponent<BudgeSprite>();
            if (budgeSprite != null
                    && spriteAtlasData != null)
            {
                budgeSprite.SwitchCollectionAndSprite(
                        spriteAtlasData, wheelDataItem.m_ItemId);
            }
        }
    }

    protected virtual void RotationDemo()
    {
        // A demo of n spins turns 360n degrees, for example 720 for two.
        m_ScrollBy = (360 * m_DemoSpins);
        m_IsScrolling = true;
    }
    #endregion

}
