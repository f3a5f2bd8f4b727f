using UnityEngine;

/// <summary>Prepares the drag of an item container: the container dragged is the one it is given.</summary>
public class DraggableItemContainerManager : MonoBehaviour
{
    /// <summary>How far in front of the list a dragged container moves.</summary>
    public const float DRAGGABLE_ITEM_CONTAINER_ZOFFSET = 10f;

    public GameObject m_CurrentDraggableItemContainer;
    [SerializeField] protected ScrollItemController m_ScrollController;

    public virtual void Clone(GameObject objToClone)
    {
        m_CurrentDraggableItemContainer = objToClone;
    }
}
