/*
 * Views form a stack in m_OpenViews, with the newest on top, and m_ViewsByAction must be filled by
 * Awake before any action is triggered. TriggerAction sends a GO_TO_ action to OpenAction and any
 * other action to CloseTop. A popup opens at once. A screen is held in m_PendingAction while every
 * open view is told to close. Each view reports back through OnViewClosed, which removes and
 * destroys it, updates the pause, and then either opens the pending screen once the stack is empty
 * or gives the focus back to the view below a closed top view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using UnityEngine;

/// <summary>
/// Moves the game from view to view. "GO_TO_X" opens the view that Resources/XML/Views names for
/// it: a screen replaces the open views once they have closed; a popup opens over the current one.
/// Any other action closes the top popup; the view below it takes the focus back with the popup's
/// parameters, FROM (X) and ACTION. The game is paused while a popup is open.
/// </summary>
public class FlowManager : MonoSingleton<FlowManager>
{
    private const string VIEWS_PATH = "XML/Views";
    private const string ACTION_PREFIX = "GO_TO_";
    private const string MESSAGE_BOX_ACTION = "GO_TO_MESSAGE_BOX";

    /// <summary>
    /// m_IsClosing keeps Close from being called twice on one view, and m_ClosingAction is what
    /// OnViewClosed reports as ACTION.
    /// </summary>
    private class OpenView
    {
        public View m_View;
        public string m_Name;
        public bool m_IsPopup;
        public bool m_IsClosing;
        public string m_ClosingAction;
    }

    private readonly Dictionary<string, SecurityElement> m_ViewsByAction = new Dictionary<string, SecurityElement>();
    private readonly List<OpenView> m_OpenViews = new List<OpenView>();
    /// <summary>
    /// Non-null only while a screen waits for all open views to close.
    /// </summary>
    private string m_PendingAction;
    private Dictionary<string, object> m_PendingParameters;

    public View CurrentView
    {
        get { return m_OpenViews.Count > 0 ? m_OpenViews[m_OpenViews.Count - 1].m_View : null; }
    }

    protected void Awake()
    {
        // A later element with the same action replaces an earlier one.
        foreach (SecurityElement element in SecurityElementExtensions.LoadElements(VIEWS_PATH, "View"))
            m_ViewsByAction[element.Attribute("action")] = element;
    }

    public void TriggerAction(string action, Dictionary<string, object> parameters = null, object sender = null)
    {
        Debug.Log("[Flow] " + action);

        // For example, "GO_TO_SHOP" opens a view, while "BUY" closes the top popup with that
        // action.
        if (action.StartsWith(ACTION_PREFIX))
            OpenAction(action, parameters);
        else
            CloseTop(action, parameters);
    }

    public void TriggerMessageBox(string message)
    {
        TriggerAction(MESSAGE_BOX_ACTION, new Dictionary<string, object> { { "MessageBoxText", message } });
    }

    public void TriggerNoWifiPopup()
    {
        TriggerMessageBox(LocalizationManager.Instance.GetLocalizedString("NO_WIFI"));
    }

    public void TriggerParentPage()
    {
        TriggerAction("GO_TO_PARENT_PAGE");
    }

    /// <summary>Offers the pack that holds the item; the store answers whether it was bought.</summary>
    public void TriggerStore(string itemId)
    {
        TriggerStore(string.Empty, itemId);
    }

    public void TriggerStore(string from, string itemId)
    {
        Debug.Log("[Flow] store for " + itemId + (string.IsNullOrEmpty(from) ? string.Empty : " from " + from));
        InAppStoreController.Instance.BuyPack(PackDefinition.GetPackName(PackDefinition.Instance.GetPackForItem(itemId)));
    }

    public void TriggerStoreBanner(string packName)
    {
        Debug.Log("[Flow] store banner for " + packName);
        InAppStoreController.Instance.BuyPack(packName);
    }

    /// <summary>Called by a view once its closing sequence is over.</summary>
    public void OnViewClosed(View view)
    {
        OpenView closed = m_OpenViews.FirstOrDefault(v => v.m_View == view);

        if (closed == null)
            return;

        // Read before Remove, because removing the view changes CurrentView.
        bool wasTop = CurrentView == view;
        m_OpenViews.Remove(closed);
        Destroy(view.gameObject);
        UpdatePause();

        // While a screen is pending, no view gets the focus; the screen opens only when the last
        // view is gone.
        if (m_PendingAction != null)
        {
            if (m_OpenViews.Count == 0)
                OpenPending();
        }
        else if (wasTop && CurrentView != null)
        {
            // A copy is made so that adding FROM and ACTION leaves the closed view's own
            // dictionary untouched. For example, a popup opened by "GO_TO_PAUSE" and closed with
            // "QUIT" gives FROM = "PAUSE" and ACTION = "QUIT".
            Dictionary<string, object> parameters = new Dictionary<string, object>(closed.m_View.Parameters);
            parameters["FROM"] = closed.m_Name;
            // "CLOSE" is used when the view closed without CloseTop naming an action.
            parameters["ACTION"] = closed.m_ClosingAction ?? "CLOSE";
            CurrentView.GainFocus(parameters);
        }
    }

    private void OpenAction(string action, Dictionary<string, object> parameters)
    {
        SecurityElement entry;

        if (!m_ViewsByAction.TryGetValue(action, out entry))
        {
            Debug.LogWarning("[Flow] no view opens " + action);
            return;
        }

        if (entry.Attribute("popup") == "true")
        {
            Open(action, parameters, true);
            return;
        }

        m_PendingAction = action;
        m_PendingParameters = parameters;

        // A snapshot is iterated because View.Close can call OnViewClosed at once, which removes
        // entries from m_OpenViews and may even open the pending screen.
        foreach (OpenView open in m_OpenViews.ToList())
        {
            if (!open.m_IsClosing)
            {
                open.m_IsClosing = true;
                open.m_View.Close();
            }
        }

        // Runs when nothing was open. The null check skips the open when OnViewClosed has already
        // opened the pending screen during the loop.
        if (m_OpenViews.Count == 0 && m_PendingAction != null)
            OpenPending();
    }

    private void OpenPending()
    {
        // Cleared before Open, so the same pending screen cannot be opened a second time.
        string action = m_PendingAction;
        m_PendingAction = null;
        Open(action, m_PendingParameters, false);
    }

    private void Open(string action, Dictionary<string, object> parameters, bool isPopup)
    {
        // The action is always in the table here, since it passed OpenAction's lookup. The prefab
        // attribute is a Resources path.
        GameObject prefab = Resources.Load(m_ViewsByAction[action].Attribute("prefab"), typeof(GameObject)) as GameObject;

        if (prefab == null)
        {
            Debug.LogError("[Flow] the view of " + action + " is missing");
            return;
        }

        View view = ((GameObject)Instantiate(prefab)).GetComponent<View>();
        // The prefix is stripped, so "GO_TO_MESSAGE_BOX" is named "MESSAGE_BOX", and that name is
        // later sent as FROM.
        m_OpenViews.Add(new OpenView { m_View = view, m_Name = action.Substring(ACTION_PREFIX.Length), m_IsPopup = isPopup });
        UpdatePause();
        // The view always receives a non-null dictionary.
        view.OnViewLoaded(parameters ?? new Dictionary<string, object>());
        view.Open();
    }

    /// <summary>The top popup closes with this action, merged with its parameters; a closing one is let go at once.</summary>
    private void CloseTop(string action, Dictionary<string, object> parameters)
    {
        OpenView top = m_OpenViews.LastOrDefault();

        // An action that is not GO_TO_ never closes a screen.
        if (top == null || !top.m_IsPopup)
        {
            Debug.LogWarning("[Flow] no popup to close with " + action);
            return;
        }

        // Merged into the popup's own Parameters, so that OnViewClosed passes them to the view
        // below.
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
                top.m_View.Parameters[parameter.Key] = parameter.Value;
        }

        top.m_ClosingAction = action;

        // A popup that is already closing is not closed again; it is released now with the new
        // action.
        if (top.m_IsClosing)
        {
            OnViewClosed(top.m_View);
            return;
        }

        top.m_IsClosing = true;
        top.m_View.Close();
    }

    private void UpdatePause()
    {
        // The game is paused while any popup is open, not only the top one.
        PauseManager.Instance.IsPaused = m_OpenViews.Any(v => v.m_IsPopup);
    }
}
