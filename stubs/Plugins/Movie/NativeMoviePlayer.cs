// Stand-in for the native movie player plug-in: nothing is shown or heard. The movie ends on the
// next frame, and then the flow is asked for the action given to Play, as the plug-in reports the
// end of a movie.
using UnityEngine;

public class NativeMoviePlayer : MonoBehaviour
{
    public enum eScaleType
    {
        FIT_WIDTH
    }

    public enum eAudioFileType
    {
        MP3
    }

    public static eAudioFileType AudioFileType { get; set; }

    private string m_EndAction;

    public static void Play(string movieName, bool useSkipButton, bool showSkipButtonAtStart, string endAction, eScaleType scaleType, float x, float y, bool option)
    {
        Debug.Log("[Movie] " + movieName);
        new GameObject("NativeMoviePlayer").AddComponent<NativeMoviePlayer>().m_EndAction = endAction;
    }

    private void Update()
    {
        Destroy(gameObject);
        FlowManager.Instance.TriggerAction(m_EndAction);
    }
}
