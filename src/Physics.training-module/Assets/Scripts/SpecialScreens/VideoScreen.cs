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
        videoPlayer.Prepare();
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        videoPlayer.Play();

        while (videoPlayer.isPlaying)
        {
            yield return null;
        }

        StopVideo();
        specialScreens.HideScreen(SpecialScreenID.Video);
    }

    private void StopVideo()
    {
        videoPlayer.Stop();
        videoPlayer.targetTexture.Release();
    }

    private string GetVideoPath()
    {
        return sceneService.VideoPathRoot() + "/" + videoName;
    }
}
