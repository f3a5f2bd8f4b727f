/*
 * Builds a game flow from an XML TextAsset in Resources. The constructor parses the asset with
 * Mono's SecurityParser, reads the root attributes, builds one Step per child of the steps element
 * through StepBuilder, and then reads the persistent object entries. Flow customizations are
 * assigned only after loading, so the loading code sees the empty default dictionary. The current
 * achievement is looked up lazily through AchievementManager, using a type taken from the
 * CharacterType customization, and cached in a field shared by the lookup methods.
 */
using System;
using System.Linq;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using Mono.Xml;
using UnityEngine;

// The GameFlow loads the content of an XML file in the Resources folder
// It's responsible for initializing the game stream, i.e. a list of Steps and PersistentObjects.
public class GameFlow
{
    private const string ACHIEVEMENT_TYPE_ATTRIBUTE = "achievementType";
    private const string MORE_APPS_ENABLED_ATTRIBUTE = "moreAppsEnabled";

    /// <summary>
    /// Cached result of the last achievement lookup. It stays null until a lookup made with a
    /// CharacterType customization returns one.
    /// </summary>
    private Achievement m_CurrentAchievement;

    private string m_GameFlowName = string.Empty;
    private List<Step> m_Steps = new List<Step>();
    private Dictionary<string, sPersistentObject> m_PersistentObjects = new Dictionary<string, sPersistentObject>();
    /// <summary>
    /// Starts as Generic, may be replaced by the steps element's achievementType attribute, and is
    /// replaced again by every lookup that has a CharacterType customization.
    /// </summary>
    private string m_AchievementType = "Generic";
    private Dictionary<string, object> m_FlowCustomizations = new Dictionary<string, object>();

    private bool m_IsMoreAppsEnabled = true;

    public GameFlow( string gameFlowName, string path, Dictionary<string, object> flowParameters = null )
    {
        m_GameFlowName = gameFlowName;

        // Loading runs before m_FlowCustomizations is assigned, so during loading it is still the
        // empty dictionary from its initializer. Afterwards it holds flowParameters, which may be
        // null.
        LoadGameFlow( path );

        m_FlowCustomizations = flowParameters;
    }

    public string GameFlowName { get { return m_GameFlowName; } }

    public int NbSteps { get { return m_Steps.Count; } }

    public Dictionary<string, sPersistentObject> PersistentObjects { get { return m_PersistentObjects; } }

    /// <summary>
    /// Returns the cached achievement when one is set. Otherwise it tries a lookup, which yields
    /// null when there is no CharacterType customization.
    /// </summary>
    public Achievement CurrentAchievement { get { return ( m_CurrentAchievement != null ) ? m_CurrentAchievement : FindNextAchievement(); } }

    public Dictionary<string, object> FlowCustomizations { get { return m_FlowCustomizations; } }

    public bool MoreAppsEnabled { get { return m_IsMoreAppsEnabled; } }

    public Step GetStep( int index )
    {
        // Out-of-range indexes, negatives included, return null instead of throwing.
        if( index > -1 && index < m_Steps.Count ) return m_Steps[ index ];

        return null;
    }

    public bool IsStepContainingRequirement( Step step )
    {
        // Repeats the lookup on each call instead of trusting the cache. Without a CharacterType
        // customization the cached value is left as it is.
        FindNextAchievement();

        if( m_CurrentAchievement != null )
        {
            foreach( AchievementRequirement requirement in m_CurrentAchievement.Requirements )
            {
                // A step matches when any requirement of the current achievement has the step's
                // requirement type.
                if( requirement.Type == step.AchievementRequirementType )
                    return true;
            }
        }

        return false;
    }

    protected Achievement FindNextAchievement()
    {
        if( m_FlowCustomizations != null && m_FlowCustomizations.ContainsKey( "CharacterType" ) )
        {
            // The customization value goes through ToString and GameEnums.EnumToAssetName before
            // it is used as the achievement type.
            m_AchievementType = GameEnums.EnumToAssetName( m_FlowCustomizations[ "CharacterType" ].ToString() );
            m_CurrentAchievement = AchievementManager.Instance.FindNextIncompleteAchievement( m_AchievementType );
        }

        return m_CurrentAchievement;
    }

    protected virtual void LoadGameFlow( string path )
    {
        // Resources.Load gives null when nothing exists at the path, and the as-cast gives null
        // when the asset is not a TextAsset. In either case the flow keeps no steps and no
        // persistent objects.
        TextAsset text = Resources.Load( path ) as TextAsset;

        if( text == null )
        {
            Debug.LogError( " The path to recipe named " + path + " doesn't exist " );
            return;
        }

        SecurityParser parser = new SecurityParser();
        parser.LoadXml( text.text );
        SecurityElement root = parser.ToXml();

        LoadFlowAttributes( root );

        LoadSteps( root );
    }

    protected virtual void LoadFlowAttributes( SecurityElement root )
    {
        if( root != null && root.Attributes != null )
        {
            // Boolean.Parse throws FormatException for anything other than true or false (case is
            // ignored). When the attribute is absent, the default true is kept.
            if( root.Attributes.ContainsKey( MORE_APPS_ENABLED_ATTRIBUTE ) )
                m_IsMoreAppsEnabled = Boolean.Parse( root.Attribute( MORE_APPS_ENABLED_ATTRIBUTE ) );
        }
    }

    ~GameFlow()
    {
        if( m_Steps != null )
        {
            m_Steps.Clear();
            m_Steps = null;
        }
    }

    private void LoadSteps( SecurityElement root )
    {
        SecurityElement element = root.SearchForChildByTag( "steps" );

        if( element != null )
        {
            // The steps element may override the default achievement type.
            if( element.Attributes != null && element.Attributes.ContainsKey( ACHIEVEMENT_TYPE_ATTRIBUTE ) )
                m_AchievementType = element.Attribute( ACHIEVEMENT_TYPE_ATTRIBUTE );

            // Look for all steps referenced in the flow
            for( int i = 0; i < element.Children.Count; ++i )
            {
                // Every child element becomes a step through StepBuilder in document order, so
                // step indexes follow the XML.
                SecurityElement child = (SecurityElement)element.Children[ i ];

                Step step = StepBuilder.BuildStep( child );
                m_Steps.Add( step );
            }

            // Persistent objects are read only when a steps element exists.
            LoadPersistentObjectsData( root );
        }
    }

    private void LoadPersistentObjectsData( SecurityElement root )
    {
        SecurityElement element = root.SearchForChildByTag( "PersistentObjects" );

        if( element != null )
        {
            ArrayList persistentObjects = SecurityElementExtensions.GetElementsByTagName( element, "PersistentObject" );

            if( persistentObjects != null )
            {
                foreach( SecurityElement child in persistentObjects )
                {
                    string name = string.Empty;
                    string prefabPath = string.Empty;

                    if( child.Attributes.ContainsKey( "name" ) )
                        name = child.Attribute( "name" );

                    if ( child.Attributes.ContainsKey( "prefabPath" ) )
                        prefabPath = child.Attribute( "prefabPath" );

                    // Missing name or prefabPath attributes become empty strings. A repeated name
                    // makes Dictionary.Add throw ArgumentException.
                    m_PersistentObjects.Add( name, new sPersistentObject( name, prefabPath ) );
                }
            }
        }
    }

    /// <summary>
    /// Name and prefab path of one entry from the PersistentObjects section, stored in
    /// PersistentObjects under its name.
    /// </summary>
    public struct sPersistentObject
    {
        public sPersistentObject( string name, string prefabPath )
        {
            m_Name = name;
            m_PrefabPath = prefabPath;
        }

        public string m_Name;
        public string m_PrefabPath;
    }
}
