/*
 * Makes a label editable through a mobile on-screen keyboard. BeginInput saves the text and shows
 * the keyboard; each frame while editing, Update copies the keyboard text into the label, cut to
 * m_MaxLength. The keyboard's done and cancel events end editing, with cancel restoring the saved
 * text, and begin, end and cancel each fire their own callback.
 */
using System;

using UnityEngine;
using System.Text.RegularExpressions;

public class UILabelInput : UILabel
{
	public TouchScreenKeyboardType InputType;
	public int m_MaxLength = 1000;
	public bool m_IsPassword;
	public bool m_ShowInputField;
	
	public Action m_OnBeginInput;
	public Action m_OnEndInput;
	public Action m_OnCanceledInput;
	
	private bool m_IsEditing;
	private string m_PreEditText;

	public bool IsEditing
	{
		get { return m_IsEditing; }
	}
	
	private BaseKeyboard m_Keyboard;

	public override void Awake()
	{
		base.Awake();
		
		m_Keyboard = new KeyboardMobile();
		// Copied once here, so changing m_MaxLength after Awake only affects the truncation in
		// Update.
		m_Keyboard.MaxLength = m_MaxLength;
		m_Keyboard.OnDone += HandleKeyboardOnDone;
		m_Keyboard.OnCanceled += HandleKeyboardOnCanceled;
	}

	private void OnGUI()
	{
		if (m_IsEditing)
		{
			m_Keyboard.OnGUI();
		}
	}

	private void Update()
	{
		if (m_IsEditing)
		{
			m_Keyboard.Update();
			
			if (m_Keyboard.IsVisible)
			{
				if (m_Keyboard.Text.Length > m_MaxLength)
				{
					// For example, with m_MaxLength 5 the keyboard text "abcdefg" shows as
					// "abcde".
					Text = m_Keyboard.Text.Substring(0, m_MaxLength);	
				}
				else{
					Text = m_Keyboard.Text;					
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		// Hides the keyboard if the label is destroyed mid-edit; does nothing when not editing.
		EndInput();
	}

	public void BeginInput()
	{
		if (!m_IsEditing)
		{
			m_IsEditing = true;
			
			m_PreEditText = string.Copy(Text);
			
			m_Keyboard.Show(InputType, false, false, m_IsPassword, false, m_ShowInputField, Text);
			
			if (m_OnBeginInput != null)
			{
				m_OnBeginInput();	
			}
		}
	}

	public void EndInput()
	{
		if (m_IsEditing)
		{
			m_IsEditing = false;
			
			m_Keyboard.Hide();

			if (m_OnEndInput != null)
			{
				m_OnEndInput();	
			}
		}
	}

	public void CancelInput()
	{
		if (m_IsEditing)
		{
			m_IsEditing = false;
			
			m_Keyboard.Hide();
		
			Text = m_PreEditText;
		
			if (m_OnCanceledInput != null)
			{
				m_OnCanceledInput();	
			}
		}
	}
	
	private void HandleKeyboardOnDone()
	{
		EndInput();
	}

	private void HandleKeyboardOnCanceled()
	{
		CancelInput();
	}

	private bool IsAlphanumeric(string value)
	{
		return Regex.IsMatch(value, @"^[a-zA-Z0-9]*$", RegexOptions.IgnoreCase);
	}
}
