using System.Text;

/// <summary>
/// Game-wide enums, and the conversions between an enum name and an asset name:
/// "WINGS_PAYOFF_STEP" and "WingsPayoffStep", "POSE1" and "Pose1".
/// </summary>
public static class GameEnums
{
    public enum ePack
    {
        UNICORN_PACK,
        FAIRY_PACK,
        MERMAID_PACK,
        NO_PACK
    }

    /// <summary>"SelectionStep" gives "SELECTION_STEP"; a capital after a small letter or digit starts a word.</summary>
    public static string AssetNameToEnum(string assetName)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < assetName.Length; i++)
        {
            char c = assetName[i];

            if (i > 0 && char.IsUpper(c) && (char.IsLower(assetName[i - 1]) || char.IsDigit(assetName[i - 1])))
                builder.Append('_');

            builder.Append(char.ToUpperInvariant(c));
        }

        return builder.ToString();
    }

    /// <summary>"AFRO_AMERICAN" gives "AfroAmerican": each word capitalised, the underscores dropped.</summary>
    public static string EnumToAssetName(string enumName)
    {
        StringBuilder builder = new StringBuilder();

        foreach (string word in enumName.Split('_'))
        {
            if (word.Length > 0)
                builder.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
        }

        return builder.ToString();
    }
}
