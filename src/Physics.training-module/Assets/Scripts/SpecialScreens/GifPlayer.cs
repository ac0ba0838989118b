/*
 * Plays a folder of PNG files, found under the scene service's GIF root, as an animation at the
 * frame rate passed to SetParams, then hides the Gif special screen. PlayGif stays one frame
 * ahead: while one frame is shown, the next texture downloads in its own coroutine through
 * UnityWebRequest. FrameTimeBudget gives zero wait to frames that are behind schedule when
 * skipping is allowed. The last displayed texture is kept until a newer frame succeeds. SetParams
 * must run before Start, since both the path and Fps come from it.
 */
using System.Collections;
using System.IO;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;

public class GifPlayer : SpecialScreen
{
    [Inject] private ITrainingManagerSceneService sceneService;
    [Inject] private ISpecialScreenService specialScreens;
    /// <summary>
    /// When true, playback does not wait for a frame's texture to finish loading. When false, each
    /// load is awaited before its frame plays.
    /// </summary>
    [SerializeField] private bool canSkipFrames = true;
    [SerializeField] private Canvas canvas;
    private float startTimeStamp;
    private RawImage image;
    private string gifFolderName;
    public float Fps { get; private set; }
    public bool IsPlaying { get; private set; }
    public int FramesPlayed { get; private set; }
    public int SuccessfulFramesPlayed { get; private set; }

    void Start()
    {
        if (string.IsNullOrEmpty(GetGifPath()))
        { 
            specialScreens.HideScreen(SpecialScreenID.Gif);
        }
        canvas.overrideSorting = true;
        image = GetComponent<RawImage>();
        StartCoroutine(PlayGif());
    }

    private IEnumerator PlayGif()
    {
        image.enabled = false;
        string[] pngNames = GetAllPngNames(GetGifPath());
        int framesCount = pngNames.Length;
        // A missing or empty folder hides the screen at once.
        if (framesCount == 0)
        {
            specialScreens.HideScreen(SpecialScreenID.Gif);
            yield break;
        }
        Frame shownFrame = null;
        startTimeStamp = Time.time;
        // The first texture is loaded fully before the loop, so the first frame can display.
        var nextFrame = new Frame(image, pngNames[0]);
        var nextTextureLoading = StartCoroutine(nextFrame.GetTexture());
        yield return nextTextureLoading;
        // The loop plays every frame but the last, which is played after it. With 3 files, frames
        // 0 and 1 play here while 1 and 2 load, then frame 2 plays.
        for (var i = 0; i < framesCount - 1; i++)
        {
            var loading = nextTextureLoading;
            var currentFrame = nextFrame;
            image.enabled = true;
            IsPlaying = true;
            nextFrame = new Frame(image, pngNames[i + 1]);
            nextTextureLoading = StartCoroutine(nextFrame.GetTexture());
            // Waits for the load of the current frame, which was started in the previous
            // iteration.
            if (!canSkipFrames)
                yield return loading;
            yield return PlayFrame(currentFrame);
            // A successful frame replaces shownFrame, and the older texture is released. A failed
            // frame is released at once while the image keeps showing shownFrame's texture.
            if (currentFrame.Sucess)
            {
                if (shownFrame != null) shownFrame.Release();
                shownFrame = currentFrame;
            }
            else
            {
                currentFrame.Release();
            }
        }

        yield return PlayFrame(nextFrame);
        if (shownFrame != null) shownFrame.Release();
        nextFrame.Release();
        IsPlaying = false;
        specialScreens.HideScreen(SpecialScreenID.Gif);
    }

    private IEnumerator PlayFrame(Frame f)
    {
        var wait = FrameTimeBudget();
        yield return f.Play(wait);
        FramesPlayed++;
        if (f.Sucess) SuccessfulFramesPlayed++;
    }

    /// <summary>
    /// Example: Fps 10 gives 0.1 s per frame. After 5 frames the expected elapsed time is 0.5 s. If
    /// 0.6 s have passed and skipping is allowed, the wait is 0 until playback catches up.
    /// </summary>
    private float FrameTimeBudget()
    {
        var totalTime = 1f / Fps;
        var elapsed = Time.time - startTimeStamp;
        var expectedElapsed = FramesPlayed * totalTime;
        if (canSkipFrames && elapsed > expectedElapsed)
            return 0f;
        return totalTime;
    }

    private class Frame
    {
        private readonly RawImage image;
        private readonly string url;
        private Texture2D texture;
        private bool released;
        public bool Sucess { get; private set; }

        /// <summary>
        /// May run before the download finishes. The released flag makes GetTexture destroy the
        /// texture as soon as it arrives.
        /// </summary>
        public void Release()
        {
            released = true;
            if (texture != null) Object.Destroy(texture);
            texture = null;
        }

        public Frame(RawImage image, string url)
        {
            this.image = image;
            this.url = url;
            Sucess = false;
        }

        public IEnumerator Play(float wait)
        {
            // Success depends only on whether the texture is present at this moment, so a frame
            // still loading counts as failed.
            Sucess = texture != null;
            if (Sucess)
                image.texture = texture;
            yield return new WaitForSeconds(wait);
        }

        public IEnumerator GetTexture()
        {
            // An already loaded frame is not requested again.
            if (texture != null)
                yield break;
            using (var uwr = UnityWebRequestTexture.GetTexture(url))
            {
                yield return uwr.SendWebRequest();

                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.Log(uwr.error);
                }
                else
                {
                    texture = DownloadHandlerTexture.GetContent(uwr);
                    if (released) Release();
                }
            }
        }
    }

    public override void SetParams(params object[] optionals)
    {
        // The first argument must be the folder name. The second must be a boxed float, because
        // unboxing a double or an int to float throws InvalidCastException.
        gifFolderName = (string)optionals[0];
        Fps = (float)optionals[1];
    }

    /// <summary>
    /// Disabling the component also hides the screen.
    /// </summary>
    private void OnDisable()
    {
        specialScreens.HideScreen(SpecialScreenID.Gif);
    }

    private string GetGifPath()
    {
        return sceneService.GifPathRoot() + "/" + gifFolderName;
    }

    string[] GetAllPngNames(string folderName)
    {
        var dir = new DirectoryInfo(folderName);
        if (!dir.Exists) return new string[0];
        // Returns full paths of the top-level .png files, which are later used as request URLs.
        return dir.GetFiles("*.png").Select(file => file.FullName).ToArray();
    }
}
