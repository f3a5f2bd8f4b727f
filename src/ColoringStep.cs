/*
 * Reads a coloring step's settings from a SecurityElement after the base step loads. An optional
 * toolPrefabPath attribute sets the tool prefab path, and an optional useMaskHint attribute is
 * parsed as a boolean. A missing attribute leaves its default: an empty path or false.
 */
using UnityEngine;
using System.Security;
using System;

public class ColoringStep : Step
{
    protected const string TOOL_PREFAB_PATH_ATTRIBUTE = "toolPrefabPath";
    protected const string USE_MASK_HINT_ATTRIBUTE = "useMaskHint";

    protected string m_ToolPrefabPath = string.Empty;
    protected bool m_MaskHint = false;

    public string ToolPrefabPath
    {
        get { return m_ToolPrefabPath; }
    }

    public bool MaskHint
    {
        get { return m_MaskHint; }
    }

    public ColoringStep(SecurityElement child) : base(child)
    {

    }

    protected override void LoadStep (SecurityElement child)
    {        
        base.LoadStep(child);

        if (child.Attributes != null)
        {
            if (child.Attributes.ContainsKey(TOOL_PREFAB_PATH_ATTRIBUTE))
            {
                m_ToolPrefabPath = child.Attribute(TOOL_PREFAB_PATH_ATTRIBUTE);
            }

            if (child.Attributes.ContainsKey(USE_MASK_HINT_ATTRIBUTE))
            {
                // TryParse writes false when the text is neither true nor false, so bad text also
                // turns the hint off.
                Boolean.TryParse(child.Attribute(USE_MASK_HINT_ATTRIBUTE), out m_MaskHint);
            }
        }
    }
}
