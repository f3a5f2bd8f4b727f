/*
 * Plays the intro movie as soon as the view loads, handing playback to NativeMoviePlayer with MP3
 * audio and width-fit scaling; the parameters passed in are not used.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroView : View {

    #region Private Constants
    private const bool SHOW_SKIP_BUTTON_AT_START = false;
    private const bool USE_SKIP_BUTTON = true;
    private const string BACK_ACTION_TRIGGER = "GO_TO_CHARACTER_SELECTION";
	private const string MOVIE_NAME = "Wormhole";
	private const NativeMoviePlayer.eScaleType SCALE_TYPE = NativeMoviePlayer.eScaleType.FIT_WIDTH;
	#endregion

	#region View implementation
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		NativeMoviePlayer.AudioFileType = NativeMoviePlayer.eAudioFileType.MP3;
		NativeMoviePlayer.Play(MOVIE_NAME, true, false, BACK_ACTION_TRIGGER, SCALE_TYPE, 0f, 0f, false);
	}
	#endregion

}
