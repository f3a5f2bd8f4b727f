using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// The parents' page behind the age gate: a product a child cannot work out, answered on a keypad.
/// The right answer shows the page it was opened for (credits or FAQ), or, opened without a page,
/// closes it with SUCCESS and hands back the PARAMETER it was given. A wrong answer, or the close
/// button, closes it without success and without the PARAMETER.
/// </summary>
public class ParentPageView : View
{
    public const string PAGE_PARAM = "PAGE";
    private const string PARAMETER = "PARAMETER";

    public GameObject m_Keypad;
    public TextMesh m_Question;
    /// <summary>The keypad's buttons, in the order of their digits, 0 to 9.</summary>
    public UIButton[] m_Digits;
    /// <summary>The page's text, shown once the gate is passed.</summary>
    public TextMesh m_Page;

    private readonly Dictionary<string, object> m_OnSuccess = new Dictionary<string, object>();
    private string m_Answer;
    private string m_Typed = string.Empty;

    public static void TriggerCreditsPage(string action)
    {
        FlowManager.Instance.TriggerAction(action, new Dictionary<string, object> { { PAGE_PARAM, "CREDITS_PAGE" } });
    }

    public static void TriggerFAQPage(string action)
    {
        FlowManager.Instance.TriggerAction(action, new Dictionary<string, object> { { PAGE_PARAM, "FAQ_PAGE" } });
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // Held back, so that closing without success does not hand it on.
        if (m_Parameters.ContainsKey(PARAMETER))
        {
            m_OnSuccess[PARAMETER] = m_Parameters[PARAMETER];
            m_Parameters.Remove(PARAMETER);
        }

        int a = Random.Range(2, 10);
        int b = Random.Range(2, 10);
        m_Answer = (a * b).ToString();
        m_Question.text = a + " x " + b;
    }

    public override void OnNotify(ISubject subject, object args)
    {
        int digit = System.Array.IndexOf(m_Digits, subject);

        if (digit < 0 || !m_Digits[digit].IsFired(subject, args))
            return;

        m_Typed += digit;

        if (m_Typed.Length < m_Answer.Length)
            return;

        string page = m_Parameters.GetOrNull<string>(PAGE_PARAM);

        if (m_Typed != m_Answer)
        {
            FlowManager.Instance.TriggerAction("CLOSE");
        }
        else if (page == null)
        {
            FlowManager.Instance.TriggerAction("SUCCESS", m_OnSuccess);
        }
        else
        {
            m_Keypad.SetActive(false);
            m_Page.text = LocalizationManager.Instance.GetLocalizedString(page);
            m_Page.gameObject.SetActive(true);
        }
    }
}
