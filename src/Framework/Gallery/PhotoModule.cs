/// <summary>The device's photo library, as the game asks about it.</summary>
public static class PhotoModule
{
    /// <summary>True when the device does not let the game save to its photo library.</summary>
    public static bool IsDeviceLibraryResricted()
    {
        return SharingManager.Instance.m_IsLibraryRestricted;
    }
}
