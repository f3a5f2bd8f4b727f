// Stand-in for the internet reachability plug-in: whether the device is online is a setting, off
// by default (nothing here connects anywhere).
public class LandanoInternetReachability : MonoSingleton<LandanoInternetReachability>
{
    public bool IsInternetReachable;
}
