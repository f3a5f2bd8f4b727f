using System.Collections.Generic;
using Fabrik.Core;
using UnityEngine;

/// <summary>
/// A screen or popup that the FlowManager opens. It keeps the parameters it was opened with (never
/// null), opens and closes with its child ViewComponents, hears its buttons, and takes the focus
/// back with new parameters when a popup over it closes.
/// </summary>
public class View : MonoBehaviour, IObserver
{
    /// <summary>How a button's tap is read here: Ended has the value of ButtonComponent.ButtonState.Released.</summary>
    public enum eTapPhase
    {
        Began,
        Ended
    }

    protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>Keeps the parameters and starts hearing the view's buttons, panels and touchable objects, hidden ones too.</summary>
    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters ?? new Dictionary<string, object>();

        foreach (ButtonComponent button in GetComponentsInChildren<ButtonComponent>(true))
            button.RegisterObserver(this);

        foreach (PausePanel panel in GetComponentsInChildren<PausePanel>(true))
            panel.RegisterObserver(this);

        foreach (TouchableObject touchable in GetComponentsInChildren<TouchableObject>(true))
            touchable.RegisterObserver(this);
    }

    protected virtual void StartOpeningSequence()
    {
        foreach (ViewComponent component in ViewComponents())
            component.StartOpeningSequence();

        OnViewOpened();
    }

    protected virtual void OnViewOpened()
    {
        foreach (ViewComponent component in ViewComponents())
            component.OnViewOpened();
    }

    /// <summary>Closes the child components, then the view, and tells the flow that it is closed.</summary>
    protected virtual void StartClosingSequence()
    {
        foreach (ViewComponent component in ViewComponents())
            component.StartClosingSequence();

        OnViewClosed();
        FlowManager.Instance.OnViewClosed(this);
    }

    protected virtual void OnViewClosed()
    {
        foreach (ViewComponent component in ViewComponents())
            component.OnViewClosed();
    }

    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters ?? new Dictionary<string, object>();
        OnFocusGain();
    }

    protected virtual void OnFocusGain()
    {
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }

    internal void Open()
    {
        StartOpeningSequence();
    }

    internal void Close()
    {
        StartClosingSequence();
    }

    internal Dictionary<string, object> Parameters
    {
        get { return m_Parameters; }
    }

    private ViewComponent[] ViewComponents()
    {
        return GetComponentsInChildren<ViewComponent>();
    }
}

/// <summary>A part of a view that opens and closes with it.</summary>
public class ViewComponent : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void StartOpeningSequence()
    {
    }

    public virtual void OnViewOpened()
    {
    }

    public virtual void StartClosingSequence()
    {
    }

    public virtual void OnViewClosed()
    {
    }
}
