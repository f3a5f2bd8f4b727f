/*
 * Drives the pause popup through its PausePanel: opening and closing play the panel's animations
 * with one shared sound effect, and the panel's events come back through OnNotify. A CLOSED event
 * closes the view in FlowManager. A navigation button press records a previous or quit step in the
 * view parameters before the base closing sequence runs, and a click runs the base opening
 * sequence. The voice-over button toggles voice-over, saves the setting and updates the disabled
 * sprite.
 */
using UnityEngine;

public class PausePopupView : View 
{

    #region Variables

    protected const string OPEN_PAUSE_MENU_SFX_PATH = "Ralvovik_UI_SFX_Menu_Going_Down";

    public PausePanel m_PausePanel;
    public UIButton m_VoiceOverButton;

    public BudgeSprite m_DisableVoiceOverSprite;


    #endregion

    #region Epiphany Methods
    protected override void Awake()
    {
        SetVoiceOverDisableSprite ();
    }

    #endregion

    #region inherited methods

    protected override void StartOpeningSequence()
    {
        if(m_PausePanel != null)
        {
            m_PausePanel.Open();
			AudioManager.Instance.PlaySFX(OPEN_PAUSE_MENU_SFX_PATH);
        }
    }

    protected override void StartClosingSequence()
    {
        if(m_PausePanel != null)
        {
            m_PausePanel.Close();
			AudioManager.Instance.PlaySFX(OPEN_PAUSE_MENU_SFX_PATH);
        }
    }
    
    #endregion

    #region methods

    private void SetVoiceOverDisableSprite()
	{
		// Does nothing until an AudioManager exists. Otherwise the disabled sprite is shown only
		// while voice-over is off, and each call, including the one from Awake, logs the current
		// state to telemetry.
		if (null != m_DisableVoiceOverSprite && !AudioManager.IsInstanceNull)
		{
			if (AudioManager.Instance.IsVOEnabled)
			{
                m_DisableVoiceOverSprite.gameObject.SetActive(false);
                RalvovikTelemetry.InGameSound_Toggle("On");
			}
			else
			{
				m_DisableVoiceOverSprite.gameObject.SetActive(true);
                RalvovikTelemetry.InGameSound_Toggle("Off");
			}
		}

	}

    #endregion

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if(subject is PausePanel)
        {
            if (m_PausePanel == (PausePanel)subject&&(args is PausePanel.ePanelEvent) && ((PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.CLOSED))
            {
                FlowManager.Instance.TriggerAction("CLOSE");
            }
            else if (m_PausePanel == (PausePanel)subject && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.BUTTON_PRESSED)
            {
                if (m_PausePanel.IsPreviousButtonPressed)
                {
                    // The navigation key is set, not added, so a press with the key already there
                    // replaces it.
                    m_Parameters["STEP_NAVIGATION_KEY"] = "PREVIOUS_STEP";
                }
                else if (m_PausePanel.IsHomeButtonPressed)
                {
                    m_Parameters["STEP_NAVIGATION_KEY"] = "QUIT_STEP";
                    // Destroying the controller component also runs its OnDestroy, which destroys
                    // the pause button container and clears its singleton.
                    Destroy(PausePanelController.Instance);
                    RalvovikTelemetry.InGameHome_Button();
                }
            
                base.StartClosingSequence();
            }
            else if (m_PausePanel == (PausePanel)subject && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.BUTTON_CLICKED)
            {
                base.StartOpeningSequence();
            }
        }
        else if (subject is UIButton && m_VoiceOverButton != null && subject == m_VoiceOverButton && (UIButton.eState)args == UIButton.eState.RELEASED)
        {
            AudioManager.Instance.EnableVO(!AudioManager.Instance.IsVOEnabled);
            // The new state is read back from AudioManager after the toggle, so the saved flag
            // matches it.
            SaveManager.Instance.IsVOSFXOn = AudioManager.Instance.IsVOEnabled;
            SetVoiceOverDisableSprite();
        }
    }
}
