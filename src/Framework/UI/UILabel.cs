using UnityEngine;

/// <summary>A label of the interface: its text, shown in the TextMesh on its object.</summary>
public class UILabel : MonoBehaviour
{
    [SerializeField]
    private string m_Text = string.Empty;

    private TextMesh m_TextMesh;

    public string Text
    {
        get { return m_Text; }
        set
        {
            m_Text = value ?? string.Empty;

            if (m_TextMesh != null)
                m_TextMesh.text = m_Text;
        }
    }

    public virtual void Awake()
    {
        m_TextMesh = GetComponent<TextMesh>();
        Text = m_Text;
    }
}
