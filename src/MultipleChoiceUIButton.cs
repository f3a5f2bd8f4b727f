/*
 * A UI button that carries a serialized item Id used for unlock checks, an action assigned at
 * runtime, and an optional lock overlay object.
 */
using UnityEngine;

public class MultipleChoiceUIButton : UIButton
{
	public string Id
	{
        get { return m_Id; }
        set { m_Id = value; }
	}
	
	[SerializeField]
	protected string m_Id;
	
	public MultipleChoice.eActionType Action
	{
        get { return m_Action; }
        set { m_Action = value ; }
	}
	
	protected MultipleChoice.eActionType m_Action;
	
	public GameObject CustomLock {
        get { return m_CustomLock; }
    }
	
	[SerializeField]
	protected GameObject m_CustomLock;
	
}
