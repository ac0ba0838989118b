/*
 * Plays a video file, found under the scene service's video root, through the attached
 * VideoPlayer. When playback ends or fails, it hides the Video special screen. PlayVideo prepares
 * the video, waits until it is ready or an error arrives, plays, polls until playback stops, then
 * releases the target texture and hides the screen. The coroutine is started by name so that
 * SetParams can stop it and restart it with a new video.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Video;
using Zenject;

public class VideoScreen : SpecialScreen
{
    [Inject] private ITrainingManagerSceneService sceneService;
    [Inject] private ISpecialScreenService specialScreens;
    [SerializeField] private Canvas canvas;
    private VideoPlayer videoPlayer;
    private string videoName;
    private bool videoError;

    void Start()
    {
        if (string.IsNullOrEmpty(GetVideoPath()))
        { 
            specialScreens.HideScreen(SpecialScreenID.Video);
        }

        canvas.overrideSorting = true;
        StartCoroutine(nameof(PlayVideo));
    }

    public override void SetParams(params object[] optionals)
    {
        videoName = (string)optionals[0];
        // videoPlayer is assigned only inside PlayVideo, so non-null means playback has started at
        // least once and must be restarted.
        if (videoPlayer != null)
        {
            StopCoroutine(nameof(PlayVideo));
            StopVideo();
            StartCoroutine(nameof(PlayVideo));
        }
    }

    private void OnDisable()
    {
        videoPlayer.Stop();
    }

    IEnumerator PlayVideo()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        videoPlayer.Stop();
        videoPlayer.url = GetVideoPath();
        videoError = false;
        // Removing before adding keeps restarts from stacking duplicate error handlers.
        videoPlayer.errorReceived -= OnVideoError;
        videoPlayer.errorReceived += OnVideoError;
        videoPlayer.Prepare();
        while (!videoPlayer.isPrepared && !videoError)
        {
            yield return null;
        }

        // On error Play is skipped; isPlaying stays false, so the loop below exits at once and the
        // screen hides.
        if (!videoError) videoPlayer.Play();

        while (videoPlayer.isPlaying)
        {
            yield return null;
        }

        StopVideo();
        specialScreens.HideScreen(SpecialScreenID.Video);
    }

    private void OnVideoError(VideoPlayer source, string message)
    {
        videoError = true;
    }

    private void StopVideo()
    {
        videoPlayer.Stop();
        // Frees the render texture's memory and relies on the VideoPlayer having a target texture
        // assigned.
        videoPlayer.targetTexture.Release();
    }

    private string GetVideoPath()
    {
        return sceneService.VideoPathRoot() + "/" + videoName;
    }
}
