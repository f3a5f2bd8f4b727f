/*
 * Holds one step of a game flow, filled from its XML element. The element's tag becomes the step
 * name, its attributes set options such as the selection requirement, and its child sections
 * supply voice overs, trays, step objects, actions and multiple-choice entries. At runtime the
 * step keeps a running quantity per added item name. As items appear or their totals reach zero,
 * it marks or clears matching requirements on the flow's current achievement. Subclasses can
 * override the virtual loaders, hooks and flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Globalization;

// Steps are building blocks that compose flows the game is based on.
// They also contain information like flow objects data, criterias, dialogs and actions performed by clicking various interfaces.
public class Step
{
    /// <summary>
    /// Attribute names read from the step element itself by LoadAdditionalAttributes. A missing
    /// attribute leaves the matching field at its default.
    /// </summary>
    protected const string BANNER_PREFAB_PATH_ATTRIBUTE = "bannerPrefabPath";
    protected const string BANNER_PACK_NAME_ATTRIBUTE = "bannerPackName";
    protected const string PLAY_GENERIC_SFX_ON_TAP_ATTRIBUTE = "playGenericSFXOnTap";

    /// <summary>
    /// The voiceovers section may carry promptKey, promptOnce and promptTime, and holds intro,
    /// outro, custom and promo groups, each made of voiceover entries.
    /// </summary>
    protected const string VOICE_OVERS_TAG = "voiceovers";
    protected const string INTRO_VOICE_OVER_TAG = "introvoiceover";
    protected const string OUTRO_VOICE_OVER_TAG = "outrovoiceover";
    protected const string CUSTOM_VOICE_OVER_TAG = "customvoiceover";
    protected const string PROMO_VOICE_OVER_TAG = "promovoiceover";
    protected const string VOICE_OVER_TAG = "voiceover";
    protected const string VOICE_OVER_PROMPT_KEY_ATTRIBUTE = "promptKey";
    protected const string VOICE_OVER_PROMPT_ONCE_ATTRIBUTE = "promptOnce";
    protected const string VOICE_OVER_PROMPT_TIME_ATTRIBUTE = "promptTime";

    protected const string COMPONENT_TYPE_ATTRIBUTE = "componentType";
    
    protected const string OPTIONAL_STEP_ATTRIBUTE = "optionalStep";
    protected const string REQUIRES_SELECTION_ATTRIBUTE = "requiresSelection";
    protected const string REQUIRED_SELECTION_KEY_ATTRIBUTE = "requiredKey";
    protected const string REQUIRED_SELECTION_VALUE_ATTRIBUTE = "requiredValue";

    protected const string TRAYS_TAG = "Trays";
    protected const string TRAY_TAG = "Tray";
    protected const string CIRCULAR_TRAY_TAG = "CircularTray";

    protected const string ACTIONS_TAG = "Actions";
    protected const string ACTION_TAG = "Action";

    protected const string STEP_OBJECTS_TAG = "StepObjects";
    protected const string STEP_OBJECT_TAG = "StepObject";

    protected const string MULTIPLE_CHOICE_POPUP_TAG = "MultipleChoicePopup";
    protected const string MULTIPLE_CHOICE_TAG = "MultipleChoice";

    protected const string VOICE_OVER_PATH_ATTRIBUTE = "path";
    protected const string VOICE_OVER_QUEUE_ATTRIBUTE = "queue";
    protected const string VOICE_OVER_FORCE_ATTRIBUTE = "force";
    protected const string VOICE_OVER_LIMIT_ATTRIBUTE = "limit";
    protected const string VOICE_OVER_KEY_ATTRIBUTE = "key";

    /// <summary>
    /// Prefix of the scene name that both constructors build from the runtime type name, so each
    /// subclass yields its own scene name.
    /// </summary>
    protected const string STEP_SCENE_PREFIX = "GO_TO_";

    protected const string STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE = "activeOnStart";
    protected const string STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE = "activateFromSelection";
    protected const string STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE = "activationKey";
    protected const string STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE = "activationValue";
    protected const string STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE = "primaryComponent";

    protected const string ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE = "achievementRequirementType";

    protected string m_BannerPrefabPath;
    protected string m_BannerPackName;
    protected bool m_PlayGenericSFXOnTap;

    protected string m_StepName;
    protected string m_StepSceneName;
    protected Dictionary<string, TrayData> m_TrayDatas = new Dictionary<string, TrayData>();
    /// <summary>
    /// Running quantity per item name. RemoveItem drops an entry once its total falls to zero or
    /// below.
    /// </summary>
    protected Dictionary<string, float> m_AddedItems = new Dictionary<string, float>();
    protected Dictionary<string, sStepObject> m_StepObjects = new Dictionary<string, sStepObject>();
    protected List<string> m_SelectedColors = new List<string>();
    protected string m_RequestType;

    /// <summary>
    /// Each inner list is one group loaded from one group element. Groups with no valid entries are
    /// never stored.
    /// </summary>
    protected List<List<VOController.sVOInfo>> m_IntroVOs = new List<List<VOController.sVOInfo>>();
    protected List<List<VOController.sVOInfo>> m_OutroVOs = new List<List<VOController.sVOInfo>>();
    protected List<List<VOController.sVOInfo>> m_PromoVOs = new List<List<VOController.sVOInfo>>();
    /// <summary>
    /// Custom groups keyed by each customvoiceover element's key attribute.
    /// </summary>
    protected Dictionary<string, List<VOController.sVOInfo>> m_CustomVOs = new Dictionary<string, List<VOController.sVOInfo>>();
    protected Dictionary<string, System.Object> m_StepParameters = new Dictionary<string, object>();

    protected string m_CustomVOPromptKey = string.Empty;
    /// <summary>
    /// Defaults to true, but a promptOnce value that bool.TryParse rejects sets it to false,
    /// because TryParse writes false on failure.
    /// </summary>
    protected bool m_CustomVOPromptOnceOnly = true;
    protected float m_CustomVOPromptTime;

    protected List<StepAction> m_Actions = new List<StepAction>();
    protected List<MultipleChoice> m_MultipleChoices = new List<MultipleChoice>();

    protected string m_ComponentType = string.Empty;
    protected bool m_IsStepOptional;
    /// <summary>
    /// Together with the two fields below, this drives AreRequirementsMet.
    /// </summary>
    protected bool m_RequiresSelection;
    protected string m_RequiredSelectionKey = string.Empty;
    protected string m_RequiredSelectionValue = string.Empty;

    /// <summary>
    /// Passed with each added or removed item to the current achievement's requirement checks.
    /// </summary>
    protected string m_AchievementRequirementType = string.Empty;

    /// <summary>
    /// The element's tag becomes the step name. LoadStep then calls the virtual loaders from this
    /// base constructor, so overrides run before any subclass constructor body has run.
    /// </summary>
    public Step( SecurityElement child )
    {
        m_BannerPrefabPath = string.Empty;
        m_BannerPackName = string.Empty;
        m_StepName = child.Tag;

        LoadStep( child );
    }

    /// <summary>
    /// Sets only the banner fields and the scene name. The step name stays null and no content is
    /// loaded.
    /// </summary>
    public Step()
    {
        m_BannerPrefabPath = string.Empty;
        m_BannerPackName = string.Empty;
        m_StepSceneName = STEP_SCENE_PREFIX + GameEnums.AssetNameToEnum( GetType().Name );
    }

    #region Properties

    public string BannerPrefabPath { get { return m_BannerPrefabPath; } }

    public string BannerPackName { get { return m_BannerPackName; } }

    public bool PlayGenericSFXOnTap { get { return m_PlayGenericSFXOnTap; } }

    /// <summary>
    /// Called at the end of LoadAttributes. Boolean.Parse throws FormatException unless
    /// playGenericSFXOnTap is true or false (case is ignored).
    /// </summary>
    private void LoadAdditionalAttributes( SecurityElement child )
    {
        if( child != null && child.Attributes != null )
        {
            if( child.Attributes.ContainsKey( BANNER_PREFAB_PATH_ATTRIBUTE ) )
                m_BannerPrefabPath = child.Attribute( BANNER_PREFAB_PATH_ATTRIBUTE );

            if( child.Attributes.ContainsKey( BANNER_PACK_NAME_ATTRIBUTE ) )
                m_BannerPackName = child.Attribute( BANNER_PACK_NAME_ATTRIBUTE );

            if( child.Attributes.ContainsKey( PLAY_GENERIC_SFX_ON_TAP_ATTRIBUTE ) )
                m_PlayGenericSFXOnTap = Boolean.Parse( child.Attribute( PLAY_GENERIC_SFX_ON_TAP_ATTRIBUTE ) );
        }
    }

    public string StepName { get { return m_StepName; } }

    public string StepSceneName { get { return m_StepSceneName; } }

    public List<List<VOController.sVOInfo>> IntroVOs { get { return m_IntroVOs; } }

    public List<List<VOController.sVOInfo>> OutroVOs { get { return m_OutroVOs; } }

    public List<List<VOController.sVOInfo>> PromoVOs { get { return m_PromoVOs; } }

    public Dictionary<string, List<VOController.sVOInfo>> CustomVOs { get { return m_CustomVOs; } }

    public string CustomVOPromptKey { get { return m_CustomVOPromptKey; } }

    public bool CustomVOPromptOnceOnly { get { return m_CustomVOPromptOnceOnly; } }

    public float CustomVOPromptTime { get { return m_CustomVOPromptTime; } }

    /// <summary>
    /// The setter replaces the whole dictionary rather than merging into it.
    /// </summary>
    public Dictionary<string, object> StepParameters { get { return m_StepParameters; } set { m_StepParameters = value; } }

    public Dictionary<string, float> AddedItems { get { return m_AddedItems; } }

    public string RequestType { get { return m_RequestType; } }

    public Dictionary<string, TrayData> TrayDatas { get { return m_TrayDatas; } }

    /// <summary>
    /// Overridable per step type; the base step always returns true.
    /// </summary>
    public virtual bool CanShowMoreApps { get { return true; } }

    public List<StepAction> Actions { get { return m_Actions; } }

    public List<MultipleChoice> MultipleChoices { get { return m_MultipleChoices; } }

    public Dictionary<string, sStepObject> StepObjects { get { return m_StepObjects; } }

    public string ComponentType { get { return m_ComponentType; } }

    public bool IsStepOptional { get { return m_IsStepOptional; } }

    public bool RequiresSelection { get { return m_RequiresSelection; } }

    public string RequiredSelectionKey { get { return m_RequiredSelectionKey; } }

    public string RequiredSelectionValue { get { return m_RequiredSelectionValue; } }

    public string AchievementRequirementType { get { return m_AchievementRequirementType; } }

    #endregion

    #region Public Methods
    
    public virtual bool ShowPausePanel()
    {
        return true;
    }

    public virtual bool ShouldSkipStepOnPrevious()
    {
        return false;
    }

    /// <summary>
    /// Example: AddItem("x") followed by AddItem("x", 2) leaves a total of 3. Null or empty names
    /// are ignored. OnItemAdded fires after each accepted add, even when the item already existed.
    /// </summary>
    public void AddItem( string item, float quantity = 1 )
    {
        if( !string.IsNullOrEmpty( item ) )
        {
            if( !m_AddedItems.ContainsKey( item ) )
                m_AddedItems.Add( item, quantity );
            else
                m_AddedItems[ item ] += quantity;

            OnItemAdded( item );
        }
    }

    public void ClearAddedItems()
    {
        m_AddedItems.Clear();
    }

    /// <summary>
    /// Example: with 3 stored, RemoveItem("x", 2) leaves 1, and a further RemoveItem("x") removes
    /// the entry. Items that are not present are ignored and trigger no callback.
    /// </summary>
    public void RemoveItem( string item, float quantity = 1 )
    {
        if( string.IsNullOrEmpty( item ) )
            return;

        if( m_AddedItems.ContainsKey( item ) )
        {
            m_AddedItems[ item ] -= quantity;

            // Removing the entry at zero or below is what lets OnItemRemoved see that the item is
            // gone.
            if( m_AddedItems[ item ] <= 0 )
                m_AddedItems.Remove( item );

            OnItemRemoved( item );
        }
    }

    /// <summary>
    /// Returns true when no selection is required, when no key is set, when no parameters are
    /// given, or when the key is absent from them. A string value must equal requiredValue exactly,
    /// and a value that is neither a string nor a string list fails.
    /// </summary>
    public virtual bool AreRequirementsMet( Dictionary<string, object> currentStepParameters )
    {
        if( m_RequiresSelection && !string.IsNullOrEmpty( m_RequiredSelectionKey ) && currentStepParameters != null )
        {
            if( currentStepParameters.ContainsKey( m_RequiredSelectionKey ) )
            {
                string requiredValue = m_RequiredSelectionValue;
                var parameters = currentStepParameters[ m_RequiredSelectionKey ];

                if( parameters is string )
                    return ( (string)parameters ) == requiredValue;
                else if( parameters is List<string> )
                {
                    List<string> paramsList = (List<string>)parameters;
                    
                    // With an empty requiredValue any non-empty entry counts. Otherwise the entry
                    // must contain requiredValue as a substring, e.g. "RedHat" matches "Red".
                    foreach( string param in paramsList )
                        return string.IsNullOrEmpty( requiredValue ) ? !string.IsNullOrEmpty( param ) : param.Contains( requiredValue );
                }
                else
                    return false;
            }
        }

        return true;
    }

    #endregion   
    
    #region Loading
    
    /// <summary>
    /// Attributes are read first, then each child section found by its tag. A missing section
    /// arrives as null, which each loader treats as nothing to load.
    /// </summary>
    protected virtual void LoadStep( SecurityElement child)
    {
        // Recomputed here so that a step built from XML also gets the scene name of its runtime
        // type.
        m_StepSceneName = STEP_SCENE_PREFIX + GameEnums.AssetNameToEnum( GetType().Name );
        
        LoadAttributes( child );
        
        LoadStepVOs( child.SearchForChildByTag( VOICE_OVERS_TAG ) );
        LoadTrayDatas( child.SearchForChildByTag( TRAYS_TAG ) );
        LoadStepObjects( child.SearchForChildByTag ( STEP_OBJECTS_TAG ) );
        LoadStepActions( child.SearchForChildByTag ( ACTIONS_TAG ) );
        LoadMultipleChoices( child.SearchForChildByTag( MULTIPLE_CHOICE_POPUP_TAG ) );
    }

    /// <summary>
    /// Every attribute is optional, and a missing one keeps the field default. The boolean
    /// attributes use Boolean.Parse, which throws FormatException on any value other than true or
    /// false.
    /// </summary>
    protected virtual void LoadAttributes( SecurityElement child )
    {
        if( child != null && child.Attributes != null )
        {
            if( child.Attributes.ContainsKey( COMPONENT_TYPE_ATTRIBUTE ) )
                m_ComponentType = child.Attribute( COMPONENT_TYPE_ATTRIBUTE );

            if( child.Attributes.ContainsKey( OPTIONAL_STEP_ATTRIBUTE ) )
                m_IsStepOptional = System.Boolean.Parse( child.Attribute( OPTIONAL_STEP_ATTRIBUTE ) );

            if( child.Attributes.ContainsKey( REQUIRES_SELECTION_ATTRIBUTE ) )
                m_RequiresSelection = System.Boolean.Parse( child.Attribute( REQUIRES_SELECTION_ATTRIBUTE ) );

            if( child.Attributes.ContainsKey( REQUIRED_SELECTION_KEY_ATTRIBUTE ) )
                m_RequiredSelectionKey = child.Attribute( REQUIRED_SELECTION_KEY_ATTRIBUTE );

            if( child.Attributes.ContainsKey( REQUIRED_SELECTION_VALUE_ATTRIBUTE ) )
                m_RequiredSelectionValue = child.Attribute( REQUIRED_SELECTION_VALUE_ATTRIBUTE );

            if( child.Attributes.ContainsKey( ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE ) )
                m_AchievementRequirementType = child.Attribute( ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE );

            LoadAdditionalAttributes( child );
        }
    }

    protected virtual void LoadStepVOs( SecurityElement voiceOverElement )
    {
        if( voiceOverElement != null )
        {
            if( voiceOverElement.Attributes != null )
            {
                // Attributes is a Hashtable, so Contains checks attribute names here.
                if( voiceOverElement.Attributes.Contains( VOICE_OVER_PROMPT_KEY_ATTRIBUTE ) )
                    m_CustomVOPromptKey = voiceOverElement.Attribute( VOICE_OVER_PROMPT_KEY_ATTRIBUTE );

                if( voiceOverElement.Attributes.Contains( VOICE_OVER_PROMPT_ONCE_ATTRIBUTE ) )
                    bool.TryParse( voiceOverElement.Attribute( VOICE_OVER_PROMPT_ONCE_ATTRIBUTE ), out m_CustomVOPromptOnceOnly );

                if( voiceOverElement.Attributes.Contains( VOICE_OVER_PROMPT_TIME_ATTRIBUTE ) )
                    float.TryParse( voiceOverElement.Attribute( VOICE_OVER_PROMPT_TIME_ATTRIBUTE ), NumberStyles.Float, CultureInfo.InvariantCulture, out m_CustomVOPromptTime );
            }

            // Each group type is searched separately, and a null result for a tag is simply
            // skipped.
            var introVOs = SecurityElementExtensions.GetElementsByTagName( voiceOverElement, INTRO_VOICE_OVER_TAG );

            if( introVOs != null )
                LoadSpecificVoiceOvers( introVOs, m_IntroVOs );

            var outroVOs = SecurityElementExtensions.GetElementsByTagName( voiceOverElement, OUTRO_VOICE_OVER_TAG );

            if( outroVOs != null )
                LoadSpecificVoiceOvers( outroVOs, m_OutroVOs );

            var customVOs = SecurityElementExtensions.GetElementsByTagName( voiceOverElement, CUSTOM_VOICE_OVER_TAG );

            if( customVOs != null )
                LoadSpecificVoiceOvers( customVOs, m_CustomVOs );

            var promoVOs = SecurityElementExtensions.GetElementsByTagName( voiceOverElement, PROMO_VOICE_OVER_TAG );

            if( promoVOs != null )
                LoadSpecificVoiceOvers( promoVOs, m_PromoVOs );
        }
    }

    /// <summary>
    /// Tray children become TrayData and CircularTray children become CircularTrayData, keyed by
    /// their TrayName. Dictionary.Add throws if two trays share a name.
    /// </summary>
    protected virtual void LoadTrayDatas( SecurityElement traysElement )
    {
        if( traysElement != null )
        {
            for( int i = 0; i < traysElement.Children.Count; ++i )
            {
                SecurityElement child = (SecurityElement)traysElement.Children[ i ];
                TrayData trayData = null;

                if( child.Tag == TRAY_TAG )
                    trayData = new TrayData( child );
                else if ( child.Tag == CIRCULAR_TRAY_TAG )
                    trayData = new CircularTrayData( child );

                m_TrayDatas.Add( trayData.TrayName, trayData );
            }
        }
    }

    /// <summary>
    /// Each child becomes an sStepObject keyed by its name attribute. A missing name gives the
    /// empty key, and repeated names make Dictionary.Add throw.
    /// </summary>
    protected virtual void LoadStepObjects( SecurityElement stepObjectsElement )
    {
        if( stepObjectsElement != null )
        {
            for( int i = 0; i < stepObjectsElement.Children.Count; ++i )
            {
                SecurityElement child = (SecurityElement)stepObjectsElement.Children[ i ];

                string name = string.Empty;
                bool isActiveOnStart = false;
                bool isActiveOnSelection = false;
                bool isPrimaryComponent = false;
                string activationKey = string.Empty;
                string activationValue = string.Empty;

                if( child.Attributes.ContainsKey( "name" ) )
                    name = child.Attribute( "name" );

                // Boolean.Parse throws FormatException on invalid text, which aborts loading of
                // the whole step.
                if( child.Attributes.ContainsKey( STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE ) )
                    isActiveOnStart = Boolean.Parse( child.Attribute( STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE ) );

                if( child.Attributes.ContainsKey( STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE ) )
                    isActiveOnSelection = Boolean.Parse( child.Attribute( STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE ) );

                if( child.Attributes.ContainsKey( STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE ) )
                    activationKey = child.Attribute( STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE );

                if( child.Attributes.ContainsKey( STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE ) )
                    activationValue = child.Attribute( STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE );

                if( child.Attributes.ContainsKey( STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE ) )
                    isPrimaryComponent = Boolean.Parse( child.Attribute( STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE ) );

                // The primaryComponent flag fills the struct's second parameter, isPrimaryView.
                m_StepObjects.Add( name, new sStepObject( name, isPrimaryComponent, isActiveOnStart, isActiveOnSelection, activationKey, activationValue ) );
            }
        }
    }

    /// <summary>
    /// Every Action element found under the Actions section becomes a StepAction, in the order
    /// returned.
    /// </summary>
    protected virtual void LoadStepActions( SecurityElement parent )
    {
        if( parent != null )
        {
            ArrayList actions = SecurityElementExtensions.GetElementsByTagName( parent, ACTION_TAG );

            if( actions != null )
            {
                foreach( SecurityElement child in actions )
                    m_Actions.Add( new StepAction( child ) );
            }
        }       
    }
    
    /// <summary>
    /// Every MultipleChoice element under the MultipleChoicePopup section becomes a MultipleChoice,
    /// in the order returned.
    /// </summary>
    protected virtual void LoadMultipleChoices( SecurityElement parent )
    {
        if( parent != null )
        {
            ArrayList multipleChoices = SecurityElementExtensions.GetElementsByTagName( parent, MULTIPLE_CHOICE_TAG );

            if( multipleChoices != null )
            {
                foreach( SecurityElement child in multipleChoices )
                    m_MultipleChoices.Add( new MultipleChoice( child ) );
            }
        }
    }
    
    #endregion

    #region Events

    /// <summary>
    /// Reaches the running flow through StepManager and marks the item's requirement done on the
    /// current achievement. Reading CurrentAchievement may trigger a lookup if none is cached.
    /// </summary>
    protected virtual void OnItemAdded( string item )
    {
        Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;

        if( currentAchievement != null && currentAchievement.ContainsRequirement( item, m_AchievementRequirementType ) )
            currentAchievement.SetRequirementCompleted( item, m_AchievementRequirementType, true );
    }

    /// <summary>
    /// Runs after RemoveItem has updated the total, so the requirement is cleared only once the
    /// item is gone entirely. For example, removing 1 of 2 keeps it completed.
    /// </summary>
    protected virtual void OnItemRemoved( string item )
    {
        if( !m_AddedItems.ContainsKey( item ) )
        {
            Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;

            if( currentAchievement != null && currentAchievement.ContainsRequirement( item, m_AchievementRequirementType ) )
                currentAchievement.SetRequirementCompleted ( item, m_AchievementRequirementType, false );
        }
    }
    
    #endregion
    
    #region Internal
    
    /// <summary>
    /// Each group element yields one list of entries. Groups without valid entries are dropped, so
    /// a stored list's index can differ from its element's position.
    /// </summary>
    private void LoadSpecificVoiceOvers( ArrayList voiceOvers, List<List<VOController.sVOInfo>> voList )
    {
        foreach( SecurityElement child in voiceOvers )
        {
            List<VOController.sVOInfo> currentVOData = LoadVoiceOvers( child );

            if( currentVOData.Count > 0 )
                voList.Add( currentVOData );
        }
    }

    /// <summary>
    /// Groups without a key attribute, or without valid entries, are skipped. A repeated key makes
    /// Dictionary.Add throw.
    /// </summary>
    private void LoadSpecificVoiceOvers( ArrayList voiceOvers, Dictionary<string, List<VOController.sVOInfo>> voList )
    {
        foreach( SecurityElement child in voiceOvers )
        {
            if( child.Attributes != null && child.Attributes.Contains( VOICE_OVER_KEY_ATTRIBUTE ) )
            {
                string key = child.Attribute( VOICE_OVER_KEY_ATTRIBUTE );
                List<VOController.sVOInfo> currentVOData = LoadVoiceOvers( child );

                if( currentVOData.Count > 0 )
                    voList.Add( key, currentVOData );
            }
        }
    }

    /// <summary>
    /// Collects the voiceover children that have a path attribute; entries lacking one are skipped.
    /// </summary>
    private List<VOController.sVOInfo> LoadVoiceOvers( SecurityElement voiceOverParent )
    {
        List<VOController.sVOInfo> voiceOverData = new List<VOController.sVOInfo>();

        ArrayList voiceOvers = SecurityElementExtensions.GetElementsByTagName( voiceOverParent, VOICE_OVER_TAG );

        foreach( SecurityElement child in voiceOvers )
        {
            if( child.Attributes != null && child.Attributes.Contains( VOICE_OVER_PATH_ATTRIBUTE ) )
            {
                string path = child.Attribute( VOICE_OVER_PATH_ATTRIBUTE );

                // SecurityElement.Attribute returns null for a missing attribute, and the empty
                // checks below turn that into the defaults.
                string queueAttribute = child.Attribute( VOICE_OVER_QUEUE_ATTRIBUTE );
                string forceAttribute = child.Attribute( VOICE_OVER_FORCE_ATTRIBUTE );
                string limitAttribute = child.Attribute( VOICE_OVER_LIMIT_ATTRIBUTE );

                // Defaults are queue true, force false and limit false. A present but unparsable
                // value becomes false, because bool.TryParse writes false on failure; for example,
                // queue="yes" yields false.
                bool queue = true;

                if( !string.IsNullOrEmpty( queueAttribute ) )
                    bool.TryParse( queueAttribute, out queue );

                bool force = false;

                if( !string.IsNullOrEmpty( forceAttribute ) )
                    bool.TryParse( forceAttribute, out force );

                bool limit = false;

                if( !string.IsNullOrEmpty( limitAttribute ) )
                    bool.TryParse( limitAttribute, out limit );

                VOController.sVOInfo currentData = new VOController.sVOInfo( path, queue, force, limit );
                voiceOverData.Add( currentData );
            }
        }

        return voiceOverData;
    }
    
    #endregion
    /// <summary>
    /// Activation settings of one object listed under StepObjects, stored in the step under m_Name.
    /// </summary>
    public struct sStepObject
    {
        public sStepObject( string name, bool isPrimaryView, bool isActiveOnStart = false, bool isActiveOnSelection = false, string activationKey = "", string activationValue = "" )
        {
            m_Name = name;
            m_IsActiveOnStart = isActiveOnStart;
            m_IsActiveOnSelection = isActiveOnSelection;
            m_ActivationKey = activationKey;
            m_ActivationValue = activationValue;
            m_IsPrimaryView = isPrimaryView;
        }

        public string m_Name;
        public bool m_IsActiveOnStart;
        public bool m_IsActiveOnSelection;
        public string m_ActivationKey;
        public string m_ActivationValue;
        public bool m_IsPrimaryView;
    }
}
