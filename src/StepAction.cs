/*
 * Holds one step action read from a SecurityElement's attributes: its type, item id, timing, and
 * copy source, target and type. The first constructor reads each attribute only when it is present
 * and otherwise leaves the field at its default. The second constructor copies another action
 * field by field. After construction, every value is read-only through getters.
 */
using UnityEngine;
using System.Security;
using System;

public class StepAction
{
    public const string ACTION_COPY_KEY = "Copy";
    public const string ACTION_COPY_TO_KEY = "CopyTo";
    public const string ACTION_UNLOAD_KEY = "Unload";

    /// <summary>
    /// Attribute names the element constructor looks up on the action element.
    /// </summary>
    protected const string ACTION_TYPE_ATTRIBUTE = "actionType";
    protected const string ACTION_ITEM_ID_ATTRIBUTE = "itemID";
    protected const string ACTION_COPY_FROM_ATTRIBUTE = "copyFrom";
    protected const string ACTION_COPY_TO_ATTRIBUTE = "copyTo";
    protected const string ACTION_COPY_TYPE_ATTRIBUTE = "copyType";
    protected const string ACTION_TIME = "actionTime";


    protected string m_ActionType = string.Empty;
    protected string m_ItemId = string.Empty;

    public enum eActionTime
    {
        START,
        END
    }
    /// <summary>
    /// Stays START when the element has no actionTime attribute, because START is the enum's first
    /// member and so its default.
    /// </summary>
    protected eActionTime m_ActionTime;
    protected string m_CopyFrom = string.Empty;
    protected string m_CopyTo = string.Empty;
    protected string m_CopyType = string.Empty;


    public StepAction(SecurityElement actionAttributes)
    {
        // A null element leaves every field at its default: empty strings and START.
        if (actionAttributes != null)
        {
            if (actionAttributes.Attributes.ContainsKey(ACTION_TYPE_ATTRIBUTE))
            {
                m_ActionType = actionAttributes.Attribute(ACTION_TYPE_ATTRIBUTE);
            }
            if (actionAttributes.Attributes.ContainsKey(ACTION_ITEM_ID_ATTRIBUTE))
            {
                m_ItemId = actionAttributes.Attribute(ACTION_ITEM_ID_ATTRIBUTE);
            }
            if (actionAttributes.Attributes.ContainsKey(ACTION_TIME))
            {
                // The raw text passes through GameEnums.AssetNameToEnum before Enum.Parse.
                // Enum.Parse throws if the converted text names no eActionTime member.
                m_ActionTime = (StepAction.eActionTime)Enum.Parse(typeof(StepAction.eActionTime), GameEnums.AssetNameToEnum(actionAttributes.Attribute(ACTION_TIME)));
            }
            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_FROM_ATTRIBUTE))
            {
                m_CopyFrom = actionAttributes.Attribute(ACTION_COPY_FROM_ATTRIBUTE);
            }
            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_TO_ATTRIBUTE))
            {
                m_CopyTo = actionAttributes.Attribute(ACTION_COPY_TO_ATTRIBUTE);
            }
            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_TYPE_ATTRIBUTE))
            {
                m_CopyType = actionAttributes.Attribute(ACTION_COPY_TYPE_ATTRIBUTE);
            }
        }
    }

    /// <summary>
    /// Reads the source through its getters, so stepAction must not be null. Strings are shared
    /// references, which is harmless because they are immutable.
    /// </summary>
    public StepAction(StepAction stepAction)
    {
        m_ActionType = stepAction.ActionType;
        m_ItemId = stepAction.ItemID;
        m_ActionTime = stepAction.ActionTime;
        m_CopyFrom = stepAction.CopyFrom;
        m_CopyTo = stepAction.CopyTo;
        m_CopyType = stepAction.CopyType;
    }

    public string ActionType
    {
        get { return m_ActionType; }
    }

    public string ItemID
    {
        get { return m_ItemId; }
    }

    public eActionTime ActionTime
    {
        get { return m_ActionTime; }
    }

    public string CopyFrom
    {
        get { return m_CopyFrom; }
    }

    public string CopyTo
    {
        get { return m_CopyTo; }
    }

    public string CopyType
    {
        get { return m_CopyType; }
    }
}
