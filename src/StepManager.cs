/*
 * A singleton that drives a GameFlow read from a path under "XML/InGameFlow/". It tracks the
 * current step index and moves forward or back through the flow. Each move fires a FlowManager
 * action named after the step's scene, passing the step and the direction. Moving past the last
 * step goes to character selection instead. It also caches persistent StepItems, loaded by name
 * from the flow's prefab paths and parented to this object, until they are unloaded or
 * customization ends. Most methods read m_GameFlow without a null check, so LoadGameFlow must be
 * called before navigating.
 */
using UnityEngine;
using System.Collections.Generic;

public class StepManager : MonoBehaviour
{
	#region Members	
	
	private const string PATH = "XML/InGameFlow/";
	private const string SHOW_IMAGE_IN_GALLERY_KEY = "ShowLastImage";
	private static StepManager m_Instance = null;
	
	private GameFlow m_GameFlow = null;
	/// <summary>
	/// -1 means no step is active; it stays -1 when a loaded flow has no steps.
	/// </summary>
	private int m_CurrentStepIndex = -1;
    /// <summary>
    /// Set when a flow with steps is loaded; cleared by the first StepLoaded call that finds an
    /// AudioManager.
    /// </summary>
    private bool m_IsLoading = false;

    /// <summary>
    /// Keyed by the name given to LoadPersistentObject, but UnloadStepItem looks items up by
    /// ItemID, so unloading only works when the two match.
    /// </summary>
    private Dictionary<string, StepItem> m_PersistentObjects = new Dictionary<string, StepItem>();

    bool m_IsLastAchievementCompleted;

    #endregion //Members
	
	#region Properties
	
	public static bool IsInstanceNull
	{
		get 
		{
			return m_Instance == null;
		}
	}
	
	public static StepManager Instance
	{
		get
		{
			// Creating the GameObject with this component runs Awake at once, so m_Instance is set
			// before it is returned.
			if(m_Instance == null)
			{
				Init();	
			}
			
			return m_Instance;
		}
	}

    public GameFlow GameFlow
    {
        get
        {
            return m_GameFlow;
        }
    }

    public Dictionary<string, StepItem> PersistentObjects
    {
        get
        {
            return m_PersistentObjects;
        }
    }

    public bool IsLastAchievementCompleted
    {
        get
        {
            return m_IsLastAchievementCompleted;
        }
        set
        {
            m_IsLastAchievementCompleted = value;
        }
    }

    public int CurrentStepIndex
    {
        get
        {
            return m_CurrentStepIndex;
        }
    }
	#endregion //Properties
	
	#region Functions
			
	protected void Awake()
	{
		// The first instance wins; any later one destroys its own GameObject.
		if(m_Instance != null)
		{	
			DestroyImmediate(gameObject);
			return;
		}

		m_Instance = this;
	}

	public static void Init()
	{				
		if(m_Instance == null)
		{			
			GameObject instance = new GameObject("StepManager", typeof(StepManager));
			instance.transform.position = Vector3.zero;
		}
    }

    public void LoadGameFlow(string flowName, Dictionary<string, object> gameFlowParameters = null)
    {
        // For example, flowName "Intro" reads from "XML/InGameFlow/Intro".
        string path = PATH + flowName;

        m_GameFlow = new GameFlow(flowName, path, gameFlowParameters);

        m_CurrentStepIndex = -1;
        if (m_GameFlow.NbSteps > 0)
        {
            m_IsLoading = true;
            m_CurrentStepIndex = 0;
            GoToStep(m_CurrentStepIndex, true);
        }
    }

    public StepItem LoadPersistentObject(string name)
    {
        // A cached name returns the existing object without loading it again.
        if (m_PersistentObjects.ContainsKey(name))
            return m_PersistentObjects[name];

        if (m_GameFlow.PersistentObjects.ContainsKey(name))
        {
            string pathName = m_GameFlow.PersistentObjects[name].m_PrefabPath;

            StepItem persistentObject = GameAssetLoader.LoadAssetItem<StepItem>(pathName, string.Empty);

            if (persistentObject != null)
            {
                m_PersistentObjects.Add(name, persistentObject);

                persistentObject.transform.parent = transform;

                // Character objects receive the flow's customizations as soon as they are loaded.
                if (persistentObject is CharacterBase)
                {
                    CharacterBase character = persistentObject as CharacterBase;

                    character.SetCustomization(m_GameFlow.FlowCustomizations);
                }

                return persistentObject;
            }
        }

        // Null when the name is not in the flow or the asset failed to load.
        return null;
    }

    public StepItem GetActivePersistentObject()
    {
        // Returns the first active item in the dictionary's enumeration order, or null if none is
        // active.
        foreach (var item in m_PersistentObjects)
        {
            if (item.Value.gameObject.activeSelf)
            {
                return item.Value;
            }
        }

        return null;
    }

    public void UnloadStepItem(StepItem stepItem)
    {
        if (stepItem != null && m_PersistentObjects.ContainsKey(stepItem.ItemID))
        {
            m_PersistentObjects.Remove(stepItem.ItemID);

            Destroy(stepItem.gameObject);
        }
        else
        {
            Debug.LogError("Could not unload stepItem");
        }
    }
	
	public void StepLoaded()
	{
        // If no AudioManager exists, the flag stays set and a later call can still stop the
        // voice-over.
        if (m_IsLoading && !AudioManager.IsInstanceNull)
        {
            m_IsLoading = false;
            AudioManager.Instance.StopVOSFX();
        }
	}
	
	#region Getters
	public Step GetCurrentStep()
	{	
		if(m_GameFlow != null && m_CurrentStepIndex >= 0)
		{	
			return m_GameFlow.GetStep(m_CurrentStepIndex);		
		}
		
		return null;
	}	
	
	public Step GetPreviousStep()
	{				
		if(m_CurrentStepIndex >= 1)
		{	
			return m_GameFlow.GetStep(m_CurrentStepIndex - 1);		
		}
		
		return null;
	}
	
	public Step GetNextStep()
	{	
		if(m_CurrentStepIndex + 1 < m_GameFlow.NbSteps)
		{	
			return m_GameFlow.GetStep(m_CurrentStepIndex + 1);		
		}
		
		return null;
    }
	#endregion

	public void GoToNextStep(Dictionary<string, object> parametersStep = null)
	{
        int nextStepIndex = FindNextStepIndex(parametersStep);

		GoToStep(nextStepIndex, true, parametersStep);
	}
	
	public void GoToPreviousStep()
	{
        GoToStep(m_CurrentStepIndex - 1, false);
    }
    
    public void ExitCustomization()
    {
        FlowManager.Instance.TriggerAction("GO_TO_CHARACTER_SELECTION", null, null);
    }
    
    public void EndCustomization()
    {
        UnloadPersistentObjects();

        if (!PausePanelController.IsInstanceNull)
            DestroyImmediate(PausePanelController.Instance.gameObject);
    }
    
    public virtual bool IsLastStep()
	{		
		// Returns true when no flow is loaded or the current index is the last one.
		if(m_GameFlow != null && m_CurrentStepIndex+1 < m_GameFlow.NbSteps)
		{
			return false;
        }
		
		return true;
	}

    void GoToStep(int index, bool isGoToNext = true, Dictionary<string, object> parameters = null)
    {
        Dictionary<string, object> flowParameters = new Dictionary<string, object>();

        // When GetStep returns null, for example for the index past the end that FindNextStepIndex
        // can produce, the flow ends through LoadMainMenu.
        Step step = m_GameFlow.GetStep(index);

        if (!isGoToNext && step != null)
        {
            // Walks back past steps that ask to be skipped, stopping at index 0 either way. For
            // example, going back from 3 where step 2 skips and step 1 does not lands on 1.
            while (step.ShouldSkipStepOnPrevious() && index > 0)
            {
                step = m_GameFlow.GetStep(--index);
            }
        }

        if (step != null)
        {
            string stepScene = step.StepSceneName;
            m_CurrentStepIndex = index;

            flowParameters.Add("STEP", step);
            if (isGoToNext)
            {
                flowParameters.Add("STEP_NAVIGATION_KEY", "NEXT_STEP");
                // Parameters are stored only on forward moves; going back keeps whatever the step
                // held before.
                step.StepParameters = parameters;
            }
            else
                flowParameters.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
            FlowManager.Instance.TriggerAction(stepScene, flowParameters, null);
        }
        else
        {
            LoadMainMenu();
        }
    }

    void UnloadPersistentObjects()
    {
        foreach (StepItem stepItem in m_PersistentObjects.Values)
        {
            DestroyImmediate(stepItem.gameObject);
        }

        // Every object is destroyed first, then the cache is emptied so later loads create fresh
        // ones.
        m_PersistentObjects.Clear();
    }

    void LoadMainMenu()
    {
        if (m_GameFlow.CurrentAchievement != null && m_GameFlow.CurrentAchievement.IsCompleted)
        {
            // This only ever sets the flag to true; nothing here resets it to false.
            IsLastAchievementCompleted = true;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add(SHOW_IMAGE_IN_GALLERY_KEY, "true");

        FlowManager.Instance.TriggerAction("GO_TO_CHARACTER_SELECTION", parameters, null);      
        
    }       

    int FindNextStepIndex(Dictionary<string, object> stepParameters)
    {
        // Without parameters, or when already at the last step, the plain next index is used, and
        // it may be past the end.
        if(stepParameters == null || m_CurrentStepIndex+1 >= m_GameFlow.NbSteps)
        {
            return m_CurrentStepIndex + 1;
        }

        int index = m_CurrentStepIndex + 1;

        // Scans forward for the first step whose requirements accept the parameters. Example:
        // current 2, NbSteps 6, steps 3 and 4 fail and 5 passes, giving 5. If every step fails,
        // the result is NbSteps.
        while (m_GameFlow.GetStep(index) != null && m_GameFlow.GetStep(index).AreRequirementsMet(stepParameters) == false)
        {
            index++;

            if (index >= m_GameFlow.NbSteps)
            {
                break;
            }
        }
        return index;
    }
	#endregion //Functions
}
