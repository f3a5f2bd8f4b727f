/*
 * A scene component that the step flow can fade and send actions to. InitCrossFade collects
 * renderers under two parent objects into a dynamic list and a static list, and CrossFade then
 * writes an alpha value into each renderer's material colour. InitCrossFade must run before
 * CrossFade, or there is nothing to fade. ExecuteAction maps a string action type to Copy, CopyTo
 * or Unload. Unload hands the item to StepManager, which removes and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;


public class StepItem : SubjectObserver 
{
	#region Members	
	[SerializeField] protected string m_ItemID = string.Empty;
	[SerializeField] protected GameObject m_DynamicObjectParent = null;
	[SerializeField] protected GameObject m_StaticObjectParent = null;	
	protected List<Renderer> m_DynamicCrossFadeElements = new List<Renderer>(); 
	protected List<Renderer> m_StaticCrossFadeElements = new List<Renderer>();
	

    static Dictionary<string, int> gd = new Dictionary<string, int>();

	#endregion //Members
	
	#region Functions
    public string ItemID
    {
        get
        {
            return m_ItemID;
        }
    }

    public GameObject DynamicObject
    {
        get
        {
            return m_DynamicObjectParent;
        }
    }

    public GameObject StaticObject
    {
        get
        {
            return m_StaticObjectParent;
        }
    }

    /// <summary>
    /// Both lists are dropped here, so InitCrossFade and CrossFade must not be called once the
    /// object is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(m_DynamicCrossFadeElements != null)
        {
            m_DynamicCrossFadeElements.Clear();
            m_DynamicCrossFadeElements = null;
        }

        if(m_StaticCrossFadeElements != null)
        {
            m_StaticCrossFadeElements.Clear();
            m_StaticCrossFadeElements = null;
        }

        m_DynamicObjectParent = null;
        m_StaticObjectParent = null;
    }
	
	public virtual void InitCrossFade()
	{
		// GetComponentsInChildren skips inactive objects by default. The object is switched on
		// while collecting so hidden items still register their renderers; when a parent hides it,
		// inactive renderers are collected too.
		bool isAlreadyActive = true;		
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			isAlreadyActive = false;
		}
			
		// Clearing first makes a repeated call rebuild the lists rather than append duplicate
		// renderers.
		m_DynamicCrossFadeElements.Clear();
		m_StaticCrossFadeElements.Clear();
		
		if(m_DynamicObjectParent != null)
		{
			Renderer[] dynamicElements = m_DynamicObjectParent.GetComponentsInChildren<Renderer>(!gameObject.activeInHierarchy);		
			foreach(Renderer rend in dynamicElements)
			{
				m_DynamicCrossFadeElements.Add(rend);
			}
		}
		
		if(m_StaticObjectParent != null)
		{
			Renderer[] staticElements = m_StaticObjectParent.GetComponentsInChildren<Renderer>(!gameObject.activeInHierarchy);
			foreach(Renderer rend in staticElements)
			{	
				m_StaticCrossFadeElements.Add(rend);		
			}
		}
			
		// Restores the starting state, so an item that began inactive ends inactive again.
		gameObject.SetActive(isAlreadyActive);
	}
	
	public virtual void CrossFade(float ratio, bool fadeStaticElement = false)
	{
		// SetActive(true) only turns on this object; if a parent is inactive, the item still stays
		// hidden. Fading never deactivates the object, so a ratio of 0 leaves it active but
		// transparent.
		if(!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}
		
		foreach(Renderer rend in m_DynamicCrossFadeElements)
		{
			// Only materials that have a _Color property are changed. Dynamic renderers on the
			// "Mask" layer are skipped, while the static loop below has no layer filter. Reading
			// rend.material gives each renderer its own material instance, so fading one item does
			// not change others that share the asset.
			if(rend != null && rend.material != null && rend.material.HasProperty("_Color") && rend.gameObject.layer != LayerMask.NameToLayer("Mask"))
			{
				Color color = rend.material.color;
				// Only alpha changes: a colour of (1, 0.5, 0, 1) with ratio 0.3 becomes (1, 0.5,
				// 0, 0.3).
				color.a = ratio;
				rend.material.color = color;
			}
		}
		
		if(fadeStaticElement)
		{
			foreach(Renderer rend in m_StaticCrossFadeElements)
			{
				if(rend != null && rend.material != null && rend.material.HasProperty("_Color"))
				{
					Color color = rend.material.color;
					color.a = ratio;
					rend.material.color = color;
				}
			}
		}
	}
	
	public virtual void ExecuteAction(StepAction action)
	{
		// Matching is exact and case-sensitive; any other action type does nothing.
		switch (action.ActionType)
		{
		case "Copy":
			Copy(action.CopyFrom, action.CopyType);
			break;
		case "CopyTo":
			CopyTo(action.CopyTo, action.CopyType);
			break;
		case "Unload":
			Unload();
			break;
		}	
	}

    protected virtual void Unload()
	{
		// StepManager logs an error unless ItemID is a key among its persistent objects.
		StepManager.Instance.UnloadStepItem(this);
	}	
	
	/// <summary>
	/// The base versions of Copy and CopyTo do nothing, so these actions only take effect in a
	/// subclass that overrides them.
	/// </summary>
	protected virtual void Copy(string copyFrom, string copyType)
	{
		//implement in derrived classes
	}
	
	protected virtual void CopyTo(string copyTo, string copyType)
	{
		//implement in derrived classes
	}
	#endregion //Functions
}
