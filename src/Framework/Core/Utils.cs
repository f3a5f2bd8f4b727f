/// <summary>Facts about the device the game runs on.</summary>
public static class Utils
{
    /// <summary>The Android API level; off Android every feature is there, as from level 11.</summary>
    public static int GetAndroidAPILevel()
    {
        return 11;
    }
}
