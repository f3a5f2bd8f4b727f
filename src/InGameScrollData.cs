/// <summary>
/// Extends the scroll list so highlighting an item, after the base handling, lights the first
/// HighlightComponent under its displayed object and stops that item being dragged. Unhighlighting
/// reverses both steps.
/// </summary>
public class InGameScrollData : ScrollData
{
    protected bool m_HighlightSelectedItem = false;

    public InGameScrollData() : base()
    {
    }

    public bool HighlightSelectedItem { get { return m_HighlightSelectedItem; } set { m_HighlightSelectedItem = value; } }

    protected override void HighlightData(ScrollDataItem dataItem)
    {
        base.HighlightData(dataItem);

        if (dataItem != null)
        {
            // Searches the displayed object and its children. If no HighlightComponent is found,
            // nothing else changes, including the drag flag.
            HighlightComponent highlightComponentChild = dataItem.m_ToBeDisplayed.GetComponentInChildren<HighlightComponent>();
            if (highlightComponentChild != null)
            {
                highlightComponentChild.Highlight();

                // Dragging is only blocked when a highlight was actually shown.
                if (dataItem is DraggableScrollDataItem)
                {
                    ((DraggableScrollDataItem)dataItem).m_IsDraggable = false;
                }
            }
        }
    }

    protected override void UnhighlightData(ScrollDataItem dataItem)
    {
        base.UnhighlightData(dataItem);

        if (dataItem != null)
        {
            HighlightComponent highlightComponentChild = dataItem.m_ToBeDisplayed.GetComponentInChildren<HighlightComponent>();
            if (highlightComponentChild != null)
            {
                highlightComponentChild.Unhighlight();

                // Sets dragging back to true, whatever the flag held before the highlight.
                if (dataItem is DraggableScrollDataItem)
                {
                    ((DraggableScrollDataItem)dataItem).m_IsDraggable = true;
                }
            }
        }
    }
}
