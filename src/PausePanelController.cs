/*
 * Keeps one scene-wide controller that owns the pause button container and slides it vertically
 * between its starting position and a hidden position 150 units above. The container is found by
 * name, or loaded from Resources and parented under the controller. Its start position and
 * localized texts are captured once in Awake, and after that it is hidden at once. Show and Hide
 * replace any running slide, and destroying the controller destroys the container and clears the
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausePanelController : MonoBehaviour {

    #region Variables

    private const string PAUSE_PANEL_PREFAB_PATH = "Prefabs/GameScene/";
    private const string PAUSE_PANEL_PREFAB_NAME = "PauseButtonContainer";

    private InterpolationAnimation m_Animation;

    private GameObject m_PausePanelContainer;
    private List<LocalizedText> m_LocalizedText = new List<LocalizedText>();

    /// <summary>
    /// Added to the default position to get the hidden one; for example, a default of (0, -50, 0)
    /// hides at (0, 100, 0).
    /// </summary>
    Vector3 SLIDE_OFFSET = new Vector3(0, 150, 0);

    private Vector3 m_DefaultPosition = new Vector3();

    private const float SLIDE_DURATION = 0.3f;

    #endregion

    #region Singleton

    private static PausePanelController m_Instance = null;

    public static bool IsInstanceNull
    {
        get 
        {
            return m_Instance == null;    
        }
    }

    public static PausePanelController Instance
    {
        get
        {
            if(m_Instance == null)
            {
                // Looks up an existing object by name first and creates a bare one if none exists,
                // then reuses its component or adds one.
                GameObject controllerObject = GameObject.Find("PausePanelController");
                if(controllerObject == null)
                {
                    controllerObject = new GameObject("PausePanelController");
                }
                else
                {
                    m_Instance = controllerObject.GetComponent<PausePanelController>();
                }
                if(m_Instance == null)
                {
                    m_Instance = controllerObject.AddComponent<PausePanelController>();
                }
            }

            return m_Instance;
        }
    }

    #endregion

    private void Awake()
    {
        m_PausePanelContainer = GameObject.Find(PAUSE_PANEL_PREFAB_NAME);
        if (m_PausePanelContainer == null)//if the prefab is not in the flowmanager, add it in the scene and hide it.
        {
            GameObject prefab = Resources.Load(PAUSE_PANEL_PREFAB_PATH+PAUSE_PANEL_PREFAB_NAME) as GameObject;
            if (prefab != null)
            {
                m_PausePanelContainer = Instantiate(prefab) as GameObject;
                m_PausePanelContainer.transform.parent = Instance.transform;
            }
        }

        if (null != m_PausePanelContainer)
        {
            // Captured before HideImmediately moves the container, so this is the shown position
            // that Show returns to.
            m_DefaultPosition = m_PausePanelContainer.transform.position;

            LocalizedText[] localizationText = m_PausePanelContainer.GetComponentsInChildren<LocalizedText>();

            foreach(LocalizedText text in localizationText)
            {
                m_LocalizedText.Add(text);
            }
        }

        HideImmediately();
    }

    private void OnDestroy()
    {
        m_Instance = null;

        // The container is destroyed along with the controller, including one that was found in
        // the scene rather than instantiated.
        if(m_PausePanelContainer != null)
        {
            Destroy(m_PausePanelContainer);
            m_PausePanelContainer = null;
        }
    }

    public bool IsHidden()
    {
        // Any position other than the default counts as hidden, including every point of a slide
        // in either direction.
        return m_PausePanelContainer.transform.position != m_DefaultPosition;
    }

    public void Hide()
    {
        if (null == m_PausePanelContainer)
        {
            return;
        }

        // Stopping the running slide first keeps two animations from driving the container at
        // once.
        if (null != m_Animation)
        {
            m_Animation.StopAnimation();
            m_Animation = null;
        }

        Vector3 targetPosition = m_DefaultPosition + SLIDE_OFFSET;

        m_Animation = InterpolationAnimation.InterpolateObject(m_PausePanelContainer, targetPosition, transform.localEulerAngles, transform.localScale, SLIDE_DURATION,  InterpolationAnimation.EaseInOutType.Quad, AnimationComplete);
        m_Animation._IsLocal = true;
        m_Animation.StartAnimation();
    }

    public void Show()
    {
        if (null == m_PausePanelContainer)
        {
            return;
        }
        if (null != m_Animation)
        {
            m_Animation.StopAnimation();
            m_Animation = null;
        }

        m_Animation = InterpolationAnimation.InterpolateObject(m_PausePanelContainer, m_DefaultPosition, transform.localEulerAngles, transform.localScale, SLIDE_DURATION, InterpolationAnimation.EaseInOutType.Quad, AnimationComplete);
        m_Animation._IsLocal = true;
        m_Animation.StartAnimation();
    }

    public void HideImmediately()
    {
        if (null == m_PausePanelContainer)
        {
            return;
        }

        Vector3 targetPosition = m_DefaultPosition + SLIDE_OFFSET;

        // Moves straight to the hidden position without creating an animation.
        m_PausePanelContainer.transform.position = targetPosition;
        
    }

    public void UpdateLocalizedText()
    {
        foreach (LocalizedText text in m_LocalizedText)
        {
            // A LocalizedFontText on the same object is refreshed through ForceRefresh instead of
            // the plain RefreshText.
            LocalizedFontText localFontText = text.GetComponent<LocalizedFontText>();
            if (localFontText != null)
            {
                localFontText.ForceRefresh();
            }
            else
            {
                text.RefreshText();
            }
        }
    }

    protected void AnimationComplete(GameObject animatedObject)
    {
        // Called when a slide ends, so Show and Hide know there is no animation left to stop.
        m_Animation = null;
    }

}
