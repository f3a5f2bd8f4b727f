/*
 * Builds one choice from an XML element, reading its optional name into Id and its optional action
 * into Action.
 */
using System.Security;
using System;
using TelraTia.Extensions;

public class MultipleChoice
{
	public enum eActionType
	{
		SKIP_STEP,
		SELECT,
		NOTHING,
		SELECT_AND_ACTIVATE
	};
	
	protected const string MULTIPLE_CHOICE_NAME_ATTRIBUTE = "name";
	protected const string MULTIPLE_CHOICE_ACTION_ATTRIBUTE = "action";

	public MultipleChoice(SecurityElement choiceAttributes)
	{
		if (choiceAttributes != null)
		{
			if (choiceAttributes.Attributes.ContainsKey(MULTIPLE_CHOICE_NAME_ATTRIBUTE))
			{ 
				m_Id = choiceAttributes.Attribute(MULTIPLE_CHOICE_NAME_ATTRIBUTE);	
			}
			
			if (choiceAttributes.Attributes.ContainsKey(MULTIPLE_CHOICE_ACTION_ATTRIBUTE))
			{
				// The attribute text goes through GameEnums.AssetNameToEnum and must then match an
				// eActionType name exactly, or Enum.Parse throws. An absent attribute leaves
				// Action at SKIP_STEP, the zero value.
				m_Action = (eActionType)Enum.Parse(typeof(eActionType), GameEnums.AssetNameToEnum(choiceAttributes.Attribute(MULTIPLE_CHOICE_ACTION_ATTRIBUTE)));	
			}
		}
	}

	public eActionType Action
	{
		get { return m_Action; }
	}
	
	protected eActionType m_Action;

	public string Id
	{
		get { return m_Id; }
	}
	
	protected string m_Id;
}
