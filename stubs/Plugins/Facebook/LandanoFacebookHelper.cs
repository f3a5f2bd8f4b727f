// Stand-in for the Facebook plug-in's helper: nobody is signed in, sign-in always fails and so does
// publishing; as with the plug-in, the answer comes on a later frame.
using System;

public static class LandanoFacebookHelper
{
    public static event Action OnFacebookLogin;

    public static bool IsUserLoggedIn
    {
        get { return false; }
    }

    public static void FacebookLogin(string permissions)
    {
        SharingManager.Instance.Later(() =>
        {
            if (OnFacebookLogin != null)
                OnFacebookLogin();
        });
    }

    public static void PublishPhoto(byte[] bytes, string fileName, string message, Action<FBResult> callback)
    {
        SharingManager.Instance.Later(() => callback(new FBResult { Error = "Not signed in" }));
    }
}

/// <summary>What Facebook answered: an error, or none when it worked.</summary>
public class FBResult
{
    public string Error { get; set; }
}
