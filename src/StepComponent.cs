/*
 * Base behaviour for scene parts that a step drives. Init shows or hides the object once according
 * to m_VisibleOnStart. IsActive forwards real changes to OnActivate. The colour, selection, copy,
 * reset and activation hooks do nothing here and are left for subclasses to override.
 */
using UnityEngine;

public class StepComponent : SubjectObserver 
{
    [SerializeField]
    protected string m_ID = string.Empty;

    [SerializeField]
    protected bool m_VisibleOnStart;
    protected bool m_IsActive;
    protected bool m_IsInitialized;

    public StepComponent() { }

    public string ID
    {
        get { return m_ID; }
    }

    public bool VisibleOnStart
    {
        get { return m_VisibleOnStart; }
        set { m_VisibleOnStart = value; }
    }

    public bool IsActive
    {
        get {return m_IsActive;}
        set
        {
            // Assigning the current value again skips OnActivate, so hooks run only on actual
            // changes.
            if(m_IsActive != value) {
                m_IsActive = value;
                OnActivate( value );
            }
        }
    }

    public virtual void Reset(){}

    public virtual void Init()
    {
        if(!m_IsInitialized) {
            gameObject.SetActive( m_VisibleOnStart );
            // Since m_IsActive starts false, this assignment does not call OnActivate on the first
            // Init.
            IsActive = false;
            m_IsInitialized = true;
        }
    }

    public virtual void OnColorChanged( Color color )
    {}

    public virtual void OnItemSelected( GameObject item )
    {}

    /// <summary>
    /// The base version ignores copyFrom and only shows or hides this object.
    /// </summary>
    public virtual void Copy( StepComponent copyFrom, bool activateComponent = true )
    {
        gameObject.SetActive( activateComponent );
    }

    protected virtual void OnActivate( bool activate )
    {}
}
