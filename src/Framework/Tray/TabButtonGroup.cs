using Fabrik.Core;
using UnityEngine;

/// <summary>A row of tab buttons: the buttons under it, one of which is the active tab.</summary>
public class TabButtonGroup : MonoBehaviour
{
    /// <summary>Shows the active tab's button pressed: the others are shown released.</summary>
    public void SetActiveButton(int index)
    {
        UIToggleButton[] buttons = GetComponentsInChildren<UIToggleButton>(true);

        for (int i = 0; i < buttons.Length; i++)
            buttons[i].m_IsToggled = i == index;
    }
}

/// <summary>Toggle buttons of which one is on at a time; its observers hear the index of the one turned on.</summary>
public class ToggleButtonGroup : Subject, IObserver
{
    protected void Start()
    {
        foreach (UIToggleButton button in GetComponentsInChildren<UIToggleButton>(true))
            button.RegisterObserver(this);
    }

    public void OnNotify(ISubject subject, object args)
    {
        UIToggleButton[] buttons = GetComponentsInChildren<UIToggleButton>(true);
        int index = System.Array.IndexOf(buttons, subject);

        if (!((UIToggleButton)subject).IsFired(subject, args))
            return;

        for (int i = 0; i < buttons.Length; i++)
            buttons[i].m_IsToggled = i == index;

        NotifyObservers(index);
    }
}
