/*
 * Places each item's displayed object on an arc around a pivot, redoing the layout at start, every
 * frame and after the containers are rebuilt.
 */
using UnityEngine;

public class CircularScrollItemController : ScrollItemController 
{
	public Transform		m_PivotPoint;
	protected float 		DISTANCE_TO_ANGLE_RATIO = 0.1150f;
	
	protected override void Start ()
	{
		base.Start ();

		Reposition ();
	}

	protected override void Update ()
	{
		base.Update ();
		
		Reposition ();
	}

	public void Reposition()
	{
		float distance = Mathf.Abs(m_PivotPoint.position.x - this.transform.position.x);
		float itemControllerCenterY = this.transform.position.y;

		for(int i = 0; i < ScrollItemContainers.Count; i++)
		{
			ItemContainer itemContainer = ScrollItemContainers[i].GetComponent<ItemContainer>();

			if(itemContainer.ScrollDataItem != null && itemContainer.ScrollDataItem.m_ToBeDisplayed != null)
			{
				// The radius is the horizontal gap between the pivot and this controller, and a
				// container's vertical offset from this controller becomes an angle of 0.115
				// degrees per unit, plus pi. An offset of 0 puts the object one radius to the
				// right of the pivot, while an offset of 100 turns it 11.5 degrees, lifting it up
				// and slightly in along the arc. Only displayed objects move; the containers stay
				// put.
				float angle = ((itemContainer.transform.position.y - itemControllerCenterY) * DISTANCE_TO_ANGLE_RATIO) * Mathf.Deg2Rad + Mathf.PI;
				Vector3 position = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * distance;
				itemContainer.ScrollDataItem.m_ToBeDisplayed.transform.position = m_PivotPoint.position - position;
			}
		}
	}

	protected override void InitContainers (int startItemIndex = 0, bool isSnapping = false)
	{
		base.InitContainers (startItemIndex, isSnapping);
		
		Reposition ();
	}
}
