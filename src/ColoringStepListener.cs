/*
 * Turns coloring-step activity into audio, voice-over and telemetry. Start loads the sound clips
 * that the step events use to start and stop a looping wand sound. Opening and closing the view
 * report start and end timings, chosen by the current step's component type; wing steps are split
 * by a Mode parameter of Cape. Colour selections are counted, and the second one in a
 * hair-coloring step plays a voice line. An END_STEP event runs OnStepFinished, which reports the
 * step's added items and a completion event for the matching component type.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class ColoringStepListener : StepListener 
{
    private const string COLORING_START_SFX_PATH = "Audio/SFX/Ralvovik_InGame_SFX_Colouring_Loop_Start";
    private const string COLORING_LOOP_SFX_PATH = "Audio/SFX/Ralvovik_InGame_SFX_Colouring_Loop";
    private const string COLORING_END_SFX_PATH = "Audio/SFX/Ralvovik_InGame_SFX_Colouring_Loop_End";
    private const string COLOR_SELECTED_VO_PATH = "InGame/RalvovikFF_InGame_HairColouringNowColour";

    /// <summary>
    /// Key under which the looping sound is started and later stopped, so both calls must use the
    /// same key.
    /// </summary>
    private const string MAGIC_WAND = "MagicWand";

    protected AudioClip m_ColoringStartSFX;
    protected AudioClip m_ColoringLoopSFX;
    protected AudioClip m_ColoringEndSFX;

    /// <summary>
    /// Counts COLOR_SELECTED events for the life of the listener and is never reset here, so it
    /// equals 2 only once.
    /// </summary>
    protected int m_ColorSelectionNumber;

    protected override void Start ()
    {
        base.Start();

        // Resources.Load returns null when no asset exists at the path.
        m_ColoringStartSFX = (AudioClip)Resources.Load(COLORING_START_SFX_PATH);
        m_ColoringLoopSFX = (AudioClip)Resources.Load(COLORING_LOOP_SFX_PATH);
        m_ColoringEndSFX = (AudioClip)Resources.Load(COLORING_END_SFX_PATH);
    }

    public override void OnViewOpened ()
    {
        base.OnViewOpened();

        // Each branch compares against the enum member's name as a string, so ComponentType must
        // match that name exactly.
        if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.Face.ToString())
        {
            RalvovikTelemetry.InGameTime02_Eye_Start();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.HairColoring.ToString())
        {
            RalvovikTelemetry.InGameTime04_StreakColour_Start();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.WingsColoring.ToString())
        {
            // Any Mode other than Cape, including a null one, counts as wings.
            string mode = StepManager.Instance.GetCurrentStep().StepParameters.GetOrNull<string>("Mode");
            if(mode == "Cape")
            {
                RalvovikTelemetry.InGameTime15_CapeColour_Start();
            }
            else
            {
                RalvovikTelemetry.InGameTime09_WingColour_Start();
            }
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.BottomColoring.ToString())
        {
            RalvovikTelemetry.InGameTime11_LegColour_Start();
        }
    }

    /// <summary>
    /// Picks the same branch as OnViewOpened, so each reported start gets its matching end as long
    /// as the current step has not changed in between.
    /// </summary>
    public override void OnViewClosed ()
    {
        if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.Face.ToString())
        {
            RalvovikTelemetry.InGameTime02_Eye_End();   
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.HairColoring.ToString())
        {
            RalvovikTelemetry.InGameTime04_StreakColour_End();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.WingsColoring.ToString())
        {
            string mode = StepManager.Instance.GetCurrentStep().StepParameters.GetOrNull<string>("Mode");
            if(mode == "Cape")
            {
                RalvovikTelemetry.InGameTime15_CapeColour_End();
            }
            else
            {
                RalvovikTelemetry.InGameTime09_WingColour_End();
            }
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.BottomColoring.ToString())
        {
            RalvovikTelemetry.InGameTime11_LegColour_End();
        }
    }

    public virtual void OnStepFinished()
    {
        // Copies the keys of the step's added items into a list so the branches below can index
        // them; the order follows the enumeration of AddedItems.Keys.
        List<string> addedItems = new List<string>(StepManager.Instance.GetCurrentStep().AddedItems.Keys);
        string flowName = StepManager.Instance.GameFlow.GameFlowName;

        if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.Face.ToString())
        {
            if(addedItems.Count > 0)
            {
                // For face steps the first key is reported as the eye design and every later one
                // as an eye colour; e.g. keys [d, c1, c2] report colours c1 and c2, then design d.
                for(int i = 1; i < addedItems.Count; i++)
                {
                    RalvovikTelemetry.InGameResult02_EyeColour(addedItems[i]);
                }

                RalvovikTelemetry.InGameResult03_EyeDesign(addedItems[0]);
            }

            RalvovikTelemetry.InGameStep02_Eye_Complete();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.HairColoring.ToString())
        {
            if(flowName == MinigameFlowNames.UNICORN)
            {
                foreach(string item in addedItems)
                {
                    RalvovikTelemetry.InGameUnicorn01_HairChoice(item);
                }
            }
            else
            {
                foreach(string item in addedItems)
                {
                    RalvovikTelemetry.InGameResult05_StreakColour(item);
                }
            }
            RalvovikTelemetry.InGameStep04_StreakColour_Complete();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.WingsColoring.ToString())
        {
            string mode = StepManager.Instance.GetCurrentStep().StepParameters.GetOrNull<string>("Mode");
            // The unicorn flow takes precedence over Mode for the per-item reports, but the
            // completion event below depends only on Mode.
            if(flowName == MinigameFlowNames.UNICORN)
            {
                foreach(string item in addedItems)
                {
                    RalvovikTelemetry.InGameUnicorn09_WingColour(item);
                }
            }
            else if(mode == "Cape")
            {
                foreach(string item in addedItems)
                {
                    RalvovikTelemetry.InGameResult21_CapeColour(item);
                }
            }
            else
            {
                foreach(string item in addedItems)
                {
                    RalvovikTelemetry.InGameResult12_WingColour(item);
                }
            }
            if(mode == "Cape")
            {
                RalvovikTelemetry.InGameStep15_CapeColour_Complete();
            }
            else
            {
                RalvovikTelemetry.InGameStep09_WingColour_Complete();
            }
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.BottomColoring.ToString())
        {
            foreach(string item in addedItems)
            {
                RalvovikTelemetry.InGameResult16_TailColour(item);
            }
            RalvovikTelemetry.InGameStep11_LegColour_Complete();
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.HoofColoring.ToString())
        {
            foreach(string item in addedItems)
            {
                RalvovikTelemetry.InGameUnicorn10_HoofColour(item);
            }
        }
        else if(StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.Horn.ToString())
        {
            foreach(string item in addedItems)
            {
                RalvovikTelemetry.InGameUnicorn03_HornColour(item);
            }
        }
    }

    public override void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null)
    {
        base.OnStepEvent(stepView, step, eventName, parameter);

        // The base handler has already run, even for a null view or an empty event name.
        if (stepView == null || string.IsNullOrEmpty(eventName))
        {
            return;
        }

        if (eventName == ColoringStepView.COLORING_STARTED_EVENT)
        {
            AudioManager.Instance.PlayLoopingSFX(MAGIC_WAND, m_ColoringStartSFX, m_ColoringLoopSFX, m_ColoringLoopSFX);
        }

        if (eventName == ColoringStepView.COLORING_ENDED_EVENT)
        {
            AudioManager.Instance.StopLoopingSFX(MAGIC_WAND);
        }

        // The counter is raised before the check below, so the first selection makes it 1 and the
        // second makes it 2, which is when a hair-coloring step plays the voice line.
        if (eventName == ColoringStepView.COLOR_SELECTED_EVENT)
        {
            m_ColorSelectionNumber++;
        }

        if (eventName == ColoringStepView.COLOR_SELECTED_EVENT)
        {
            if(m_ColorSelectionNumber == 2 && StepManager.Instance.GetCurrentStep().ComponentType == StepPanel.MAKEUP_ELEMENT.HairColoring.ToString())
            {
                VOController.Instance.PlayVO(new VOController.sVOInfo(COLOR_SELECTED_VO_PATH, true, false));
            }
        }

        // END_STEP is matched as a literal string rather than as one of the view's constants.
        if(eventName == "END_STEP")
        {
            OnStepFinished();
        }
    }
}
