/*
 * A step that, on top of Step, reads three optional attributes from its XML element: the item
 * type, the item prefab path and whether selection VFX is used. It exposes these as read-only
 * properties alongside two settable ones.
 */
using System.Security;

/// <summary>
/// SelectionStep class.
/// </summary>
public class SelectionStep : Step
{
	#region CONSTS:
    protected const string ITEM_TYPE_ATTRIBUTE = "itemType";
    protected const string ITEM_PREFAB_PATH_ATTRIBUTE = "itemPrefabPath";
    protected const string USE_SELECTION_VFX_ATTRIBUTE = "useSelectionVFX";
    #endregion

    #region MEMBERS:
    protected System.Type m_ItemType;
    protected bool m_UseSelectionVFX;
    protected string m_ItemPrefabPath = string.Empty;
    #endregion

    #region METHODS:
    public string LastSelectedItem { get; set; }
    public bool RemoveItemsOnReset { get; set; }

    public string ItemPrefabPath
    {
        get
        {
            return m_ItemPrefabPath;
        }
    }

    public System.Type ItemType
    {
        get
        {
            return m_ItemType;
        }
    }

    public bool UseSelectionVFX
    {
        get
        {
            return m_UseSelectionVFX;
        }
    }

	public SelectionStep(SecurityElement child) : base(child)
	{	
	}

    protected override void LoadStep(SecurityElement child)
    {
        base.LoadStep(child);
        // SecurityElement.Attributes is null when the element has none; the defaults then stay: a
        // null type, an empty path and VFX off.
        if (child.Attributes != null)
        {
            if (child.Attributes.ContainsKey(ITEM_TYPE_ATTRIBUTE))
            {
                // Type.GetType returns null when the name cannot be resolved, which leaves
                // ItemType null.
                m_ItemType = System.Type.GetType(child.Attribute(ITEM_TYPE_ATTRIBUTE));
            }

            if (child.Attributes.ContainsKey(ITEM_PREFAB_PATH_ATTRIBUTE))
            {
                m_ItemPrefabPath = child.Attribute(ITEM_PREFAB_PATH_ATTRIBUTE);
            }

            if (child.Attributes.ContainsKey(USE_SELECTION_VFX_ATTRIBUTE))
            {
                string isActive = child.Attribute(USE_SELECTION_VFX_ATTRIBUTE);
                if (!string.IsNullOrEmpty(isActive))
                {
                    // TryParse accepts "true" or "false" in any letter case; any other text, such
                    // as "yes", sets m_UseSelectionVFX to false.
                    bool.TryParse(isActive, out m_UseSelectionVFX);
                }
            }
        }
    }
    #endregion
}
