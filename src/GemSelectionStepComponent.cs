/*
 * A gem slot that can play a hint animation. When a gem is placed, it plays one of five placement
 * sounds and tints its colorable children with the tiara color. It observes its hint from Start
 * until OnDestroy and relays any notification from the hint to its own observers as OnHintEnded.
 */
using UnityEngine;

/// <summary>
/// GemSelectionStepComponent class.
/// </summary>
public class GemSelectionStepComponent : SelectionStepComponent
{
    #region EVENTS:
    public enum eGemSelectionEvents
    {
        OnHintEnded
    }
    #endregion

    #region MEMBERS:
    public GemHint m_Hint = null;
    public Color m_TiaraColor = Color.white;
    private readonly string[] GEM_PLACED_SFX_PATHS = new string[] { 
        "Ralvovik_InGame_SFX_GemPlaced_01", "Ralvovik_InGame_SFX_GemPlaced_02", 
        "Ralvovik_InGame_SFX_GemPlaced_03", "Ralvovik_InGame_SFX_GemPlaced_04", 
        "Ralvovik_InGame_SFX_GemPlaced_05"};
    #endregion

    #region SelectionStepComponent METHODS:
    protected override void Start()
    {
        base.Start();
        if (m_Hint != null)
        {
            m_Hint.RegisterObserver(this);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_Hint != null)
        {
            m_Hint.UnregisterObserver(this);
            m_Hint = null;
        }
    }

    public virtual void StartHint()
    {	
        if (m_Hint != null)
        {
            // The hint object is activated before PlayHint so a hidden hint can still play.
            m_Hint.gameObject.SetActive(true);

            m_Hint.PlayHint();
        }
    }

    protected override void OnItemSelected()
    {
        base.OnItemSelected();
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to 4.
        int randomSFX = Random.Range(0, GEM_PLACED_SFX_PATHS.Length);
        AudioManager.Instance.PlaySFX(GEM_PLACED_SFX_PATHS[randomSFX]);
        // Without the includeInactive flag, only active children are found and tinted.
        ColorableSelection[] colorables = GetComponentsInChildren<ColorableSelection>();
        foreach (ColorableSelection colorable in colorables)
        {
            colorable.SetColor(m_TiaraColor, null);
        }
    }
    #endregion

    #region SubjectObserver METHODS:
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        if (subject == m_Hint)
        {
            NotifyObservers(eGemSelectionEvents.OnHintEnded);
        }
    }
    #endregion
}
