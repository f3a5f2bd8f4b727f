using UnityEngine;

/// <summary>
/// A button on a collider: a touch on it tells the observers Pressed; lifting the finger over it
/// fires the button, which tells them Released and then Clicked.
/// </summary>
public class ButtonComponent : Subject, ITouchable
{
    /// <summary>Released has the value of UIButton.eState.RELEASED, View.eTapPhase.Ended and UIButton.eButtonEvents.ON_PRESSED.</summary>
    public enum ButtonState
    {
        Pressed,
        Released,
        Clicked
    }

    public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface3;

    private TouchableComponent m_TouchComponent;

    protected virtual void OnEnable()
    {
        m_TouchComponent = new TouchableComponent(this);
        m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected virtual void OnDisable()
    {
        if (m_TouchComponent != null)
            m_TouchComponent.UnregisterTouchComponent();

        m_TouchComponent = null;
    }

    /// <summary>True when the observer is hearing this button fire.</summary>
    public bool IsFired(ISubject subject, object args)
    {
        return subject == (ISubject)this && args is ButtonState && (ButtonState)args == ButtonState.Released;
    }

    public virtual void OnButtonFire()
    {
        NotifyObservers(ButtonState.Released);
        NotifyObservers(ButtonState.Clicked);
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        NotifyObservers(ButtonState.Pressed);
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_TouchComponent != null && m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded && IsUnder(evt))
            OnButtonFire();
    }

    /// <summary>Whether the finger is still over the button's collider, seen through any camera.</summary>
    private bool IsUnder(TouchEvent evt)
    {
        Collider buttonCollider = collider;

        if (buttonCollider == null)
            return true;

        foreach (Camera camera in Camera.allCameras)
        {
            RaycastHit hit;

            if (buttonCollider.Raycast(camera.ScreenPointToRay(evt.position), out hit, camera.farClipPlane))
                return true;
        }

        return false;
    }
}

/// <summary>The interface's button, with an id for views that tell their buttons apart by number.</summary>
public class UIButton : ButtonComponent
{
    public enum eState
    {
        PRESSED,
        RELEASED
    }

    public enum eButtonEvents
    {
        ON_TOUCH_DOWN,
        ON_PRESSED
    }

    public int m_UIButtonID;

    /// <summary>Shows or hides the button (its renderers and colliders); the object stays active.</summary>
    public void SetActive(bool active)
    {
        foreach (Renderer buttonRenderer in GetComponentsInChildren<Renderer>(true))
            buttonRenderer.enabled = active;

        foreach (Collider buttonCollider in GetComponentsInChildren<Collider>(true))
            buttonCollider.enabled = active;
    }
}

/// <summary>A button that asks the flow for its action when it fires ("CLOSE" closes the popup it is on).</summary>
public class ActionUIButton : UIButton
{
    public string m_Action = "CLOSE";

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        FlowManager.Instance.TriggerAction(m_Action);
    }
}

/// <summary>A button that is on or off, flipping each time it fires.</summary>
public class UIToggleButton : UIButton
{
    public bool m_IsToggled;

    public override void OnButtonFire()
    {
        m_IsToggled = !m_IsToggled;
        base.OnButtonFire();
    }
}
