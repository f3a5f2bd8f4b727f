/*
 * Step view that reveals the chosen wings or item on open, plays particles and a sound, then
 * counts down the step's waiting time each frame and finishes the step when it reaches zero.
 */
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Step View for WingsPayoffStep
/// </summary>
public class WingsPayoffView : StepView<WingsPayoffStep, WingsSelectionStepComponent> {

    private const string WINGS_SELECT_SFX_PATH = "Ralvovik_InGame_SFX_Wings_BeingOpen";

    /// <summary>
    /// VFXs just one.
    /// </summary>
    public ParticleSystem[] m_VFXs;

    #region Public Variables
    protected float m_Timer;						/// Reference to the timer for the step
    #endregion

    #region View Specifics
    /// <summary>
    /// When View was opened.
    /// </summary>
    protected override void OnViewOpened() {
        base.OnViewOpened();

        m_Timer = m_Step.WaitingTime;

        // In Wings mode each component opens its wings; any other mode just activates each
        // component's held item.
        if(m_Step.StepParameters.GetOrNull<string>("Mode") == "Wings") {
            m_StepComponents.ForEach(stepComponent => stepComponent.OpenWings());
        }
        else {
            foreach (WingsSelectionStepComponent component in m_StepComponents) {
                component.Item.SetActive(true);
            }
        }
        
		foreach (ParticleSystem particle in m_VFXs)
		{
			particle.Play ();
		}

		AudioManager.Instance.PlaySFX (WINGS_SELECT_SFX_PATH);
    }

    protected override void Update() {
        base.Update();

        // Decremented by frame time, so the wait is measured in seconds.
        m_Timer -= Time.deltaTime;
        if(m_Timer <= 0) {
            OnStepFinish();
        }
    }
    #endregion
}
