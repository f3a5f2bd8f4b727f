/*
 * Sets up a message box from the view's load parameters: it shows the optional text and picks an
 * Ok or OkCancel button layout, and keeps the chosen type for callers through Type.
 */
using System.Collections.Generic;
using TelraTia.Extensions;

public class MessageBoxPopup : View 
{
	public enum eMessageBoxType
	{
        Ok,
        OkCancel
	};

    public BoundedText m_MessageText;
    public UIButton m_OKButton;
    public UIButton m_CancelButton;

    private eMessageBoxType m_Type;
    public eMessageBoxType Type
    {
        get { return m_Type; }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_MessageText = null;
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        if (parameters.ContainsKey("MessageBoxText"))
        {
            string message = (string)parameters["MessageBoxText"];
            SetMessage(message);
        }

        // Ok is this enum's zero value, so a default result selects the single-button layout.
        m_Type = parameters.GetOrDefault<eMessageBoxType>( "MessageBoxType");

        switch (m_Type)
        {
            case eMessageBoxType.Ok:
                m_OKButton.gameObject.SetActive(true);
                // With Cancel hidden, the OK button is moved to world x = 0 while its y and z are
                // kept, which centres it.
                m_OKButton.transform.position = new UnityEngine.Vector3(0, m_OKButton.transform.position.y, m_OKButton.transform.position.z);
                m_CancelButton.gameObject.SetActive(false);

                break;
            case eMessageBoxType.OkCancel:
                m_OKButton.gameObject.SetActive(true);
                m_CancelButton.gameObject.SetActive(true);
                break;
        }
    }

    private void SetMessage(string message)
    {
        // Guards against a text reference that was never assigned or was cleared in OnDestroy.
        if (m_MessageText != null)
        {
            m_MessageText.UpdateText(message);
        }
    }
}
