using UnityEngine;

/// <summary>A text kept within a number of characters a line, shown in the TextMesh beside it.</summary>
public class BoundedText : MonoBehaviour
{
    public int m_MaxCharactersPerLine = 30;

    public void UpdateText(string text)
    {
        GetComponent<TextMesh>().text = Wrap(text ?? string.Empty);
    }

    /// <summary>Breaks the text at spaces so that no line is longer than the bound, unless one word is.</summary>
    private string Wrap(string text)
    {
        System.Text.StringBuilder wrapped = new System.Text.StringBuilder();
        int lineLength = 0;

        foreach (string word in text.Split(' '))
        {
            if (lineLength > 0 && lineLength + 1 + word.Length > m_MaxCharactersPerLine)
            {
                wrapped.Append('\n');
                lineLength = 0;
            }
            else if (lineLength > 0)
            {
                wrapped.Append(' ');
                lineLength++;
            }

            wrapped.Append(word);
            lineLength += word.Length;
        }

        return wrapped.ToString();
    }
}
