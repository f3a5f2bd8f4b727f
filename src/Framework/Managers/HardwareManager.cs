/// <summary>What the device can do.</summary>
public class HardwareManager : MonoSingleton<HardwareManager>
{
    /// <summary>A device short of memory gets smaller pictures; this one is not.</summary>
    public bool IsLowEndDevice()
    {
        return SystemMemoryMegabytes < LOW_END_MEMORY_MEGABYTES;
    }

    private const long LOW_END_MEMORY_MEGABYTES = 1024;

    private static long SystemMemoryMegabytes
    {
        get { return System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024); }
    }
}
