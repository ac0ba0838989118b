// Stand-in for Unity's video module: a player that prepares an existing file or a web URL; nothing is decoded, so a clip has no length and playback ends as it starts; a url that can't be opened is reported as an error.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public RenderTexture targetTexture;
        public bool isPrepared { get; private set; }
        /// <summary>
        /// Always false here; Unity reports true while a clip plays.
        /// </summary>
        public bool isPlaying => false;
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public event ErrorEventHandler errorReceived;

        public void Prepare()
        {
            isPrepared = !string.IsNullOrEmpty(url) && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                || File.Exists(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url));
            if (!isPrepared) errorReceived?.Invoke(this, "Can't open " + url);
        }
        public void Play() { if (!isPrepared) Prepare(); }
        public void Stop() => isPrepared = false;
    }
}
