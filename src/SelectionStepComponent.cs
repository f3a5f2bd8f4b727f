/*
 * Anchor slot that holds one selected item as a child and keeps the current step's record of items
 * in sync. SetItem clears any earlier item, parents the new one under this transform with zeroed
 * local position and rotation and unit scale, then runs OnItemSelected, which reports the id to a
 * current SelectionStep, plays the selection particles and applies the selected color. RemoveItem
 * destroys the held item, frees the slot and reports its id as removed. Copy rebuilds another
 * component's item, either by cloning it or by loading it by id from a copy path.
 */
using System;
using UnityEngine;

/// Tinting Compoenent for the Selection Step
public class SelectionStepComponent : TintingStepComponent {
	public ParticleSystem[] m_SelectionParticleSystems;

    [SerializeField] protected GameObject m_Item;	/// The current selected item
    [SerializeField] protected string m_ItemId;		/// Item ID of the current selected item
    [SerializeField] protected string m_AnchorType = string.Empty;
    /// <summary>
    /// True while the slot holds no item; SetItem clears it even when the given item is null, and
    /// only RemoveItem with an existing item sets it back.
    /// </summary>
    [SerializeField] protected bool m_Available = true;

    /// <summary>
    /// When empty, Copy clones the source item; otherwise this path is used with m_ClassType to
    /// load a fresh item by id.
    /// </summary>
    [SerializeField] protected string m_CopyPath = string.Empty;
    [SerializeField] protected string m_ClassType = string.Empty;

    public BoxCollider DragZone {
        get {
            return GetComponent<BoxCollider>();
        }
    }

    public bool IsAvailable {
        get {
            return m_Available;
        }
    }

    public GameObject Item {
        get {
            return m_Item;
        }
    }

    public string ItemId {
        get {
            return m_ItemId;
        }
    }

    public string AnchorType {
        get {
            return m_AnchorType;
        }
    }

    /// Sets the current item, and fires off OnItemSelected event
    public virtual void SetItem(string id, GameObject item) {
        RemoveItem();
        m_Available = false;

        m_Item = item;
        m_ItemId = id;

        if(item != null) {
            m_Item.transform.parent = transform;
            m_Item.transform.localPosition = Vector3.zero;
            m_Item.transform.localEulerAngles = Vector3.zero;
            m_Item.transform.localScale = Vector3.one;
        }

        OnItemSelected();
    }

    /// Removes the current item from the container
    public virtual void RemoveItem() {
        if(m_Item != null) {
            // Destroy only takes effect at frame end, so the item is first moved under the step
            // manager and no longer counts as a child of this slot.
            m_Item.transform.parent = StepManager.Instance.transform;
            GameObject.Destroy(m_Item.gameObject);
            m_Available = true;
            m_Item = null;
            // OnItemRemoved runs before the id is cleared, since it reports m_ItemId to the step.
            OnItemRemoved();
            m_ItemId = string.Empty;
        }
    }

	/// <summary>
	/// Copy the SelectionStepComponent from another StepComponent
	/// </summary>
    public override void Copy(StepComponent copyFrom, bool activateComponent = true) {
        // Copy basic StepComponent states
        base.Copy(copyFrom, activateComponent);

		// Casted into SelectionStepComponent
		SelectionStepComponent copyFromSelection = copyFrom as SelectionStepComponent;

		// Make a new copy of the item
		if(copyFromSelection.Item != null) {
            SelectedColor = copyFromSelection.SelectedColor;

            if (string.IsNullOrEmpty(m_CopyPath))
            {
                GameObject newItem = Instantiate(copyFromSelection.Item) as GameObject;
                if (newItem != null)
                {
                    SetItem(copyFromSelection.ItemId, newItem);
                }
            }
            else
            {
                // Type.GetType resolves m_ClassType by name; the loaded asset may be a GameObject
                // or a component, whose gameObject is used instead.
                object loadedItem = GameAssetLoader.LoadAssetItem(Type.GetType(m_ClassType), copyFromSelection.ItemId, m_CopyPath);
                if (loadedItem is GameObject)
                {
                    SetItem(copyFromSelection.ItemId, loadedItem as GameObject);
                }
                else
                {
                    SetItem(copyFromSelection.ItemId, (loadedItem as Component).gameObject);
                }
            }
        }
    }

	/// When the item is selected/added to the scene
	protected virtual void OnItemSelected() {
		// Only a current step that is a SelectionStep records the id; other step types are
		// skipped.
		Step step = StepManager.Instance.GetCurrentStep();
        if(step != null && step is SelectionStep) {
            (step as SelectionStep).AddItem(m_ItemId);
        }

		foreach (ParticleSystem particle in m_SelectionParticleSystems)
		{
			if (particle != null)
			{
				particle.Play ();
			}
		}
        OnColorChanged(m_SelectedColor);
    }

	/// When the item is removed from the scene
	protected virtual void OnItemRemoved() {
        Step step = StepManager.Instance.GetCurrentStep();
        if (step != null && step is SelectionStep) {
            (step as SelectionStep).RemoveItem(m_ItemId);
        }
    }
}
