// Stand-in for the mobile keyboard plug-in (BaseKeyboard, KeyboardMobile): the device's on-screen
// keyboard. Nothing is shown; the host types on the keyboard that is up (BaseKeyboard.Shown) and
// presses Done or Cancel, which the keyboard reports on its next Update, as the device's is polled.
using System;
using UnityEngine;

public class BaseKeyboard
{
    /// <summary>The keyboard on screen, the one the player types on; null when none is.</summary>
    public static BaseKeyboard Shown { get; private set; }

    public int MaxLength;
    public Action OnDone;
    public Action OnCanceled;

    private Action m_Pressed;

    public string Text { get; private set; }

    public bool IsVisible
    {
        get { return Shown == this; }
    }

    public void Show(TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, bool showInputField, string text)
    {
        Text = text;
        Shown = this;
    }

    public void Hide()
    {
        if (Shown == this)
            Shown = null;
    }

    public void Update()
    {
        Action pressed = m_Pressed;
        m_Pressed = null;

        if (pressed != null)
            pressed();
    }

    public void OnGUI()
    {
    }

    /// <summary>The player's typing: the whole text of the field.</summary>
    public void Type(string text)
    {
        Text = text;
    }

    /// <summary>The player presses Done, or Cancel.</summary>
    public void Press(bool cancel)
    {
        m_Pressed = cancel ? OnCanceled : OnDone;
    }
}

public class KeyboardMobile : BaseKeyboard
{
}
