/*
 * Step built from a SecurityElement that, after base loading, reads two optional attributes,
 * toolPrefabPath and hairControllerPrefabPath, into read-only properties.
 */
using System;

using System.Security;

public class HairCustomizationStep :  Step 
{
	protected const string TOOL_PREFAB_PATH_ATTRIBUTE = "toolPrefabPath";
	protected const string HAIR_CONTROLLER_PREFAB_PATH_ATTRIBUTE = "hairControllerPrefabPath";
	
	protected string m_ToolPrefabPath = String.Empty;
	protected string m_HairControllerPrefabPath = String.Empty;

	public HairCustomizationStep(SecurityElement child) : base(child) {}    	

	public string ToolPrefabPath
	{
		get
		{
			return m_ToolPrefabPath;
		}
	}

	public string HairControllerPrefabPath
	{
		get
		{
			return m_HairControllerPrefabPath;
		}
	}
	
	protected override void LoadStep(SecurityElement child)
	{
		// Base loading runs first, so base fields are set before these attributes are read.
		base.LoadStep(child);

		// Missing attributes leave the paths as empty strings.
		if (child.Attributes != null)
		{	
			if (child.Attributes.ContainsKey(TOOL_PREFAB_PATH_ATTRIBUTE))
			{
				m_ToolPrefabPath = child.Attribute(TOOL_PREFAB_PATH_ATTRIBUTE);
			}

			if (child.Attributes.ContainsKey(HAIR_CONTROLLER_PREFAB_PATH_ATTRIBUTE))
			{
				m_HairControllerPrefabPath = child.Attribute(HAIR_CONTROLLER_PREFAB_PATH_ATTRIBUTE);
			}
		}
	}
}
