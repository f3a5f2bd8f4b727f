/*
 * Drives a coloring step's screen. LoadStep collects the coloring canvas under each coloring step
 * component, observes it, and loads the tool prefab named by the step under this view. Canvas
 * touch notifications move the tool to the touch point and send the started and ended events; on
 * touch end they also add the selected colour to the step. Between touches, Update eases the tool
 * back to its anchor. Pastille and item selections push the chosen colour to every step component,
 * and pastille selections also restyle the tool and raise COLOR_SELECTED.
 */
using PowerUI;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ColoringStepView.COLORING_STARTED_EVENT and the other constants are reached through this closed
/// form.
/// </summary>
public class ColoringStepView : ColoringStepView<ColoringStep, ColoringStepComponent>
{
}

public class ColoringStepView<T, U> : StepView<T, U>
    where T : ColoringStep
    where U : ColoringStepComponent
{
    public const string COLORING_STARTED_EVENT = "ColoringStarted";
    public const string COLORING_ENDED_EVENT = "ColoringEnded";
    public const string COLOR_SELECTED_EVENT = "ColorSelected";

    public ColoringTool m_ColoringTool;

    [SerializeField]
    protected Transform m_ColoringToolAnchor;

    protected List<ColoringCanvas> m_ColoringCanvases = new List<ColoringCanvas>();

    protected bool m_ToolReturningToAnchor = true;
    /// <summary>
    /// Rises by frame time from 0 and is clamped at 1 while the tool returns; it serves as the Lerp
    /// factor.
    /// </summary>
    protected float m_ToolReturnToAnchorRatio;

    private string m_CurrentColorSelected = string.Empty;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        foreach (var coloringCanvas in m_ColoringCanvases)
        {
            if (coloringCanvas != null)
            {
                coloringCanvas.UnregisterObserver(this);
            }
        }
    }
    protected override void Update()
    {
        base.Update();

        if (m_ToolReturningToAnchor)
        {
            // Each frame lerps from the tool's current position, so the approach starts slow and
            // speeds up. At 60 fps the first frame moves about 1.7% of the remaining distance.
            // Once the ratio reaches 1 the tool lands exactly on the anchor.
            m_ToolReturnToAnchorRatio += Time.deltaTime;

            if (m_ToolReturnToAnchorRatio > 1.0f)
            {
                m_ToolReturnToAnchorRatio = 1.0f;
                m_ToolReturningToAnchor = false;
            }

            if (m_ColoringToolAnchor != null && m_ColoringTool != null)
            {
                m_ColoringTool.transform.position = Vector3.Lerp(m_ColoringTool.transform.position, m_ColoringToolAnchor.position, m_ToolReturnToAnchorRatio);
            }
        }
    }

    public override void LoadStep()
    {
        base.LoadStep();

        foreach (var stepComponent in m_StepComponents)
        {
            if (stepComponent is ColoringStepComponent)
            {
                // Only the first ColoringCanvas found under each coloring component is tracked and
                // observed; components without one are skipped.
                ColoringCanvas coloringCanvas = stepComponent.GetComponentInChildren<ColoringCanvas>();

                if(coloringCanvas != null)
                {
                    m_ColoringCanvases.Add(coloringCanvas);
                    coloringCanvas.RegisterObserver(this);
                }
            }
        }

        m_ColoringTool = GameAssetLoader.LoadAssetItem<ColoringTool>(m_Step.ToolPrefabPath, "GameItems/");
        m_ColoringTool.transform.parent = this.transform;         
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        OpenTrays();

        ActivateCanvas();
    }

    protected override void OnStepChanged()
    {
        base.OnStepChanged();

        // Canvases are disabled whenever the step changes and are enabled again only when the view
        // opens.
        DisableCanvas();
    }

    protected virtual void ActivateCanvas()
    {
        m_StepComponents.ForEach(stepComponent =>
            {
                stepComponent.ActivateCanvas();
            });
    }

    protected virtual void DisableCanvas()
    {
        m_StepComponents.ForEach(stepComponent =>
            {
                stepComponent.DisableCanvas();
            });
    }

    protected override void OnPastilleSelected(ItemContainer itemContainer)
    {
        base.OnPastilleSelected(itemContainer);

        Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;


        // When the picked pastille meets a requirement of the current achievement, the selection
        // tray stops pulsing its items.
        if (currentAchievement != null && itemContainer != null && currentAchievement.ContainsRequirement(itemContainer.m_ItemId, m_Step.AchievementRequirementType))
        {
            TrayController selectionTray = RetrieveSelectionTray();
            selectionTray.StopPulsingItems();
        }

        if (itemContainer != null && itemContainer.ScrollDataItem is ColoringStepScrollDataItem)
        {
            m_StepComponents.ForEach(stepComponent =>
                {
                    stepComponent.OnPastilleChanged(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
                });

            UpdateToolProperties(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);

            m_CurrentColorSelected = itemContainer.ScrollDataItem.m_ItemId;

            SendEvent(COLOR_SELECTED_EVENT);
        }
    }

    /// <summary>
    /// Unlike OnPastilleSelected, this updates only the components and the remembered colour, so
    /// the tool's look is unchanged and no COLOR_SELECTED event is raised.
    /// </summary>
    protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
    {
        if (itemContainer != null && itemContainer.ScrollDataItem is ColoringStepScrollDataItem)
        {
            m_StepComponents.ForEach(stepComponent =>
                {
                    stepComponent.OnPastilleChanged(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
                });

            m_CurrentColorSelected = itemContainer.ScrollDataItem.m_ItemId;
        }
    }

    protected Vector3 CalculateToolPositionOnScreen(Vector3 touchPosition)
    {
        // Takes x and y unchanged from the canvas's TouchPosition and fixes z at -10, so the tool
        // sits at a set depth.
        return new Vector3(touchPosition.x, touchPosition.y, -10.0f);
    }

    protected virtual void UpdateToolProperties(ColoringStepScrollDataItem dataItem)
    {
        m_ColoringTool.SetToolProperties(dataItem);
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (subject is ColoringCanvas && args is TouchableComponent.TouchableComponentState)
        {
            if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TouchBegan)
            {
                m_ColoringTool.transform.position = CalculateToolPositionOnScreen(((ColoringCanvas)subject).TouchPosition);
                SendEvent(COLORING_STARTED_EVENT);

                // Stops Update from pulling the tool toward the anchor while the touch lasts.
                m_ToolReturningToAnchor = false;
            }

            if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TouchMoved && m_ColoringTool != null)
            {
                m_ColoringTool.transform.position = CalculateToolPositionOnScreen(((ColoringCanvas)subject).TouchPosition);
            }

            if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TouchEnded && m_ColoringTool != null)
            {
                SendEvent(COLORING_ENDED_EVENT);

                m_ToolReturningToAnchor = true;
                m_ToolReturnToAnchorRatio = 0.0f;

                // AddItem runs on every touch end once a colour has been chosen; nothing is added
                // before the first selection.
                if (m_CurrentColorSelected != string.Empty)
                {
                    StepManager.Instance.GetCurrentStep().AddItem(m_CurrentColorSelected);
                }
            }
        }
    }
}
