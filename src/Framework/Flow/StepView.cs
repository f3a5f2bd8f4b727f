using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of one step of the flow. It loads the step's objects and trays, opens with the step's
/// intro voice-over, start actions, pause strip and choice popup, hands the trays' taps, drags,
/// drops and colours to its hooks, and on Next (once) ends the step: its listeners hear END_STEP,
/// the outro plays, the end actions run and the flow goes on.
/// </summary>
public class StepView<T, U> : View, ITrayListener, IWheelListener where T : Step where U : StepComponent
{
    public const string SELECTION_TRAY_KEY = "SelectionTray";
    public const string END_STEP_EVENT = "END_STEP";
    public const string MULTIPLE_CHOICE_POPUP_ACTION = "GO_TO_MULTIPLE_CHOICE_POPUP";
    protected const string TRAY_PREFAB_FOLDER = "Tray/";

    public UIButton m_NextButton;

    protected T m_Step;
    protected List<U> m_StepComponents = new List<U>();
    protected Dictionary<string, TrayController> m_TrayControllers = new Dictionary<string, TrayController>();
    protected Dictionary<string, WheelController> m_WheelControllers = new Dictionary<string, WheelController>();

    private bool m_IsStepFinished;

    protected virtual void Update()
    {
    }

    /// <summary>Takes the step from parameters["STEP"]; its parameters are never null from here on.</summary>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        m_Step = (T)m_Parameters["STEP"];

        if (m_Step.StepParameters == null)
            m_Step.StepParameters = new Dictionary<string, object>();

        LoadStep();
    }

    /// <summary>
    /// Shows the step's objects (a character's parts whose ID is the step's component type, from
    /// its primary object, become the step's components) and makes its trays and wheels.
    /// </summary>
    public virtual void LoadStep()
    {
        foreach (Step.sStepObject stepObject in m_Step.StepObjects.Values)
        {
            StepItem item = StepManager.Instance.LoadPersistentObject(stepObject.m_Name);

            if (item == null)
                continue;

            item.gameObject.SetActive(IsActive(stepObject));

            CharacterBase character = item as CharacterBase;

            if (character == null)
                continue;

            character.RefreshComponentList();

            if (stepObject.m_IsPrimaryView && character.CharacterParts.ContainsKey(m_Step.ComponentType))
            {
                foreach (StepComponent part in character.CharacterParts[m_Step.ComponentType])
                {
                    if (part is U)
                        m_StepComponents.Add((U)part);
                }
            }
        }

        foreach (TrayData trayData in m_Step.TrayDatas.Values)
        {
            if (trayData is CircularTrayData)
            {
                WheelController wheel = LoadTray<WheelController>(trayData);
                wheel.InitTray((CircularTrayData)trayData);
                wheel.AddWheelListener(this);
                m_WheelControllers.Add(trayData.TrayName, wheel);
            }
            else
            {
                TrayController tray = LoadTray<TrayController>(trayData);
                tray.TrayListener = this;
                tray.InitTray(trayData);
                m_TrayControllers.Add(trayData.TrayName, tray);
            }
        }

        foreach (WheelController wheel in m_WheelControllers.Values)
        {
            foreach (TrayController tray in m_TrayControllers.Values)
                wheel.AddWheelListener(tray);
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        if (m_NextButton != null)
            m_NextButton.gameObject.SetActive(m_Step.IsStepOptional);

        StepManager.Instance.StepLoaded();
        PlayVOGroup(m_Step.IntroVOs);
        ExecuteActions(StepAction.eActionTime.START);

        if (m_Step.ShowPausePanel())
            PausePanelController.Instance.Show();
        else
            PausePanelController.Instance.Hide();

        if (m_Step.MultipleChoices.Count > 0)
            FlowManager.Instance.TriggerAction(MULTIPLE_CHOICE_POPUP_ACTION, new Dictionary<string, object> { { "MultipleChoices", m_Step.MultipleChoices } });
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (m_NextButton != null && m_NextButton.IsFired(subject, args))
            OnNextStep();
    }

    /// <summary>A choice from the step's popup, or the pause popup's previous or quit, comes back here.</summary>
    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        if (m_Parameters.ContainsKey("MultipleChoiceChosenId"))
        {
            OnFocusGainFromMultipleChoice((string)m_Parameters["MultipleChoiceChosenId"], (MultipleChoice.eActionType)m_Parameters["MultipleChoiceAction"]);
        }
        else if ((m_Parameters.ContainsKey("STEP_NAVIGATION_KEY") ? m_Parameters["STEP_NAVIGATION_KEY"] : null) is string navigation)
        {
            if (navigation == "PREVIOUS_STEP")
            {
                OnStepChanged();
                StepManager.Instance.GoToPreviousStep();
            }
            else if (navigation == "QUIT_STEP")
            {
                OnStepChanged();
                StepManager.Instance.EndCustomization();
                StepManager.Instance.ExitCustomization();
            }
        }
    }

    /// <summary>Skip ends the step; select picks the chosen item in the selection tray, and then ends the step when it also activates.</summary>
    protected virtual void OnFocusGainFromMultipleChoice(string chosenId, MultipleChoice.eActionType action)
    {
        if (action == MultipleChoice.eActionType.SELECT || action == MultipleChoice.eActionType.SELECT_AND_ACTIVATE)
        {
            TrayController selectionTray = RetrieveSelectionTray();

            if (selectionTray != null)
                selectionTray.SelectItemById(chosenId);
        }

        if (action == MultipleChoice.eActionType.SKIP_STEP || action == MultipleChoice.eActionType.SELECT_AND_ACTIVATE)
            OnStepFinish();
    }

    protected virtual void OnNextStep()
    {
        OnStepFinish();
    }

    /// <summary>Ends the step, once.</summary>
    protected void OnStepFinish()
    {
        if (m_IsStepFinished)
            return;

        m_IsStepFinished = true;
        OnStepChanged();
        SendEvent(END_STEP_EVENT);
        PlayVOGroup(m_Step.OutroVOs);
        ExecuteActions(StepAction.eActionTime.END);
        StepManager.Instance.GoToNextStep(m_Step.StepParameters);
    }

    /// <summary>The step is left: its trays close.</summary>
    protected virtual void OnStepChanged()
    {
        foreach (TrayController tray in m_TrayControllers.Values)
            tray.CloseTray();

        foreach (WheelController wheel in m_WheelControllers.Values)
            wheel.CloseTray();
    }

    protected virtual void Reset()
    {
    }

    /// <summary>Opens the trays; the selection tray keeps pulsing the item the current achievement asks of this step.</summary>
    public void OpenTrays()
    {
        foreach (TrayController tray in m_TrayControllers.Values)
            tray.OpenTray();

        foreach (WheelController wheel in m_WheelControllers.Values)
            wheel.OpenTray();

        Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;
        TrayController selectionTray = RetrieveSelectionTray();

        if (achievement == null || selectionTray == null)
            return;

        foreach (AchievementRequirement requirement in achievement.Requirements)
        {
            if (requirement.Type == m_Step.AchievementRequirementType && !requirement.IsCompleted && selectionTray.TrayDataController.m_ScrollItemController.GetItemIndexByItemId(requirement.Item) >= 0)
                selectionTray.StartConstantPulse(requirement.Item);
        }
    }

    public TrayController RetrieveSelectionTray()
    {
        TrayController tray;
        return m_TrayControllers.TryGetValue(SELECTION_TRAY_KEY, out tray) ? tray : null;
    }

    public void ShowNextButton()
    {
        if (m_NextButton != null)
            m_NextButton.gameObject.SetActive(true);
    }

    protected void ActivateStepComponents(bool activate)
    {
        foreach (U component in m_StepComponents)
        {
            component.IsActive = activate;

            if (activate)
                component.gameObject.SetActive(true);
        }
    }

    /// <summary>Tells the step's listeners.</summary>
    public void SendEvent(string eventName, object parameter = null)
    {
        foreach (StepListener listener in GetComponentsInChildren<StepListener>(true))
            listener.OnStepEvent(this, m_Step, eventName, parameter);
    }

    /// <summary>Plays the step's voice-overs under this key; an unknown key plays nothing.</summary>
    public void PlayCustomVO(string key)
    {
        List<VOController.sVOInfo> voiceOvers;

        if (m_Step.CustomVOs.TryGetValue(key, out voiceOvers))
            PlayVOs(voiceOvers);
    }

    #region Tray and wheel listening

    public void OnItemTouchTap(string trayId, ItemContainer itemContainer)
    {
        if (itemContainer.ScrollDataItem is ColoringStepScrollDataItem)
            OnPastilleSelected(itemContainer);
        else
            OnItemSelected(trayId, itemContainer);
    }

    public void OnItemTouchDrag(string trayId, ItemContainer itemContainer)
    {
        OnItemDragged(trayId, itemContainer);
    }

    public void OnItemTouchDrop(string trayId, ItemContainer itemContainer)
    {
        OnItemDropped(trayId, itemContainer);
    }

    public void OnColorSelected(Color color)
    {
        foreach (U component in m_StepComponents)
            component.OnColorChanged(color);
    }

    /// <summary>The wheel's item goes to every component, and its colour if it has one.</summary>
    public virtual void OnWheelItemSelected(WheelDataItem dataItem)
    {
        foreach (U component in m_StepComponents)
        {
            if (dataItem is ColorWheelDataItem)
                component.OnColorChanged(((ColorWheelDataItem)dataItem).ItemColor);

            component.OnItemSelected(dataItem.gameObject);
        }
    }

    protected virtual void OnItemSelected(string trayName, ItemContainer itemContainer)
    {
    }

    protected virtual void OnPastilleSelected(ItemContainer itemContainer)
    {
    }

    protected virtual void OnItemDragged(string trayName, ItemContainer itemContainer)
    {
    }

    protected virtual void OnItemDropped(string trayName, ItemContainer itemContainer)
    {
    }

    #endregion

    private TTray LoadTray<TTray>(TrayData trayData) where TTray : Component
    {
        TTray tray = GameAssetLoader.LoadAssetItem<TTray>(trayData.TrayPrefabName, TRAY_PREFAB_FOLDER);
        tray.transform.parent = transform;
        return tray;
    }

    /// <summary>Active on start, or when its activation key holds its activation value (or a list with it).</summary>
    private bool IsActive(Step.sStepObject stepObject)
    {
        if (stepObject.m_IsActiveOnStart)
            return true;

        object value;

        if (!stepObject.m_IsActiveOnSelection || !m_Step.StepParameters.TryGetValue(stepObject.m_ActivationKey, out value))
            return false;

        List<string> values = value as List<string>;
        return values != null ? values.Contains(stepObject.m_ActivationValue) : stepObject.m_ActivationValue.Equals(value);
    }

    private void ExecuteActions(StepAction.eActionTime actionTime)
    {
        foreach (StepAction action in m_Step.Actions)
        {
            if (action.ActionTime != actionTime)
                continue;

            StepItem item = StepManager.Instance.LoadPersistentObject(action.ItemID);

            if (item != null)
                item.ExecuteAction(action);
        }
    }

    /// <summary>One group of the list, picked at random, played in order.</summary>
    private void PlayVOGroup(List<List<VOController.sVOInfo>> groups)
    {
        if (groups.Count > 0)
            PlayVOs(groups[Random.Range(0, groups.Count)]);
    }

    private void PlayVOs(List<VOController.sVOInfo> voiceOvers)
    {
        foreach (VOController.sVOInfo voiceOver in voiceOvers)
            VOController.Instance.PlayVO(voiceOver);
    }
}
