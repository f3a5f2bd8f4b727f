/// <summary>What the device can do.</summary>
public class HardwareManager : MonoSingleton<HardwareManager>
{
    /// <summary>A device with less than a gigabyte of memory is low-end: it gets smaller pictures.</summary>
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
