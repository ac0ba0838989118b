// The special screens' GIF and video prefabs, built in code: each plays a file of the training manager's exercise
// (its Gif/<folder>/*.png frames, its Video/<file>) on its canvas, and hides itself once played. A log tells the frames.
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Host
{
    public static class SpecialScreens
    {
        /// <summary>
        /// Appends two entries to the database's specialScreens list, one for SpecialScreenID.Gif
        /// and one for SpecialScreenID.Video. Each screenGo is a new scene object built here rather
        /// than a loaded asset, and every call appends two more entries.
        /// </summary>
        public static void Add(SpecialScreenDatabase ddbb, GameObject service)
        {
            ddbb.specialScreens.Add(new ScreenIdValuePair { id = SpecialScreenID.Gif, screenGo = Screen<GifPlayer>(service, "Gif", go => go.AddComponent<RawImage>()) });
            // The VideoPlayer renders into a new 1920 by 1080 RenderTexture with a depth value of
            // 0.
            ddbb.specialScreens.Add(new ScreenIdValuePair { id = SpecialScreenID.Video, screenGo = Screen<VideoScreen>(service, "Video",
                go => go.AddComponent<VideoPlayer>().targetTexture = new RenderTexture(1920, 1080, 0)) });
        }

        /// <summary>
        /// Makes the screen a sibling of the service by parenting it to the service's parent with
        /// local values kept. The caller's drawing component goes on first, then T, whose canvas
        /// field is set by name to a Canvas on the same object.
        /// </summary>
        static GameObject Screen<T>(GameObject service, string name, System.Action<GameObject> parts) where T : SpecialScreen
        {
            var screen = new GameObject(name);
            screen.transform.SetParent(service.transform.parent, false);
            screen.AddComponent<RectTransform>();
            parts(screen);
            Vehicles.SetField(screen.AddComponent<T>(), "canvas", screen.AddComponent<Canvas>());
            screen.AddComponent<Log>();
            return screen;
        }

        class Log : MonoBehaviour
        {
            /// <summary>
            /// It starts at -1, so the first Update on a GIF screen logs even at zero frames.
            /// </summary>
            int frames = -1;

            void Update()
            {
                var gif = GetComponent<GifPlayer>();
                // The new count is stored in frames inside the log call, so the same count is
                // logged once; a video screen has no GifPlayer and never logs here.
                if (gif != null && gif.FramesPlayed != frames)
                    Debug.Log("Special screen " + name + ": " + (frames = gif.FramesPlayed) + " frames played at " + gif.Fps + " fps");
            }

            void OnDestroy() => Debug.Log("Special screen " + name + " hidden" + (GetComponent<GifPlayer>() is GifPlayer gif ? " after " + gif.FramesPlayed + " frames" : "") +
                (GetComponent<VideoPlayer>() is VideoPlayer video ? " after playing " + System.IO.Path.GetFileName(video.url) : ""));
        }
    }
}
