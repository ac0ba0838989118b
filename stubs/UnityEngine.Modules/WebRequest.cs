// Stand-in for Unity's web request module: fetches http(s) URLs with HttpClient and reads file URLs or paths from disk, then decodes the bytes as the handler asks.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        internal virtual void Received(string url, byte[] bytes) { }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        AudioClip clip;
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.clip;

        // Reads the sample rate and count of a RIFF/WAVE file; other formats give a clip of unknown length.
        internal override void Received(string url, byte[] bytes)
        {
            int channels = 1, frequency = 0, bits = 16, samples = 0;
            if (bytes.Length >= 12 && Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF" && Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE")
            {
                for (int i = 12; i + 8 <= bytes.Length;)
                {
                    string id = Encoding.ASCII.GetString(bytes, i, 4);
                    int size = BitConverter.ToInt32(bytes, i + 4);
                    if (id == "fmt " && i + 24 <= bytes.Length) { channels = BitConverter.ToInt16(bytes, i + 10); frequency = BitConverter.ToInt32(bytes, i + 12); bits = BitConverter.ToInt16(bytes, i + 22); }
                    if (id == "data") { samples = size / Math.Max(1, channels * bits / 8); break; }
                    i += 8 + size + (size & 1);
                }
            }
            string path = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath : url;
            clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), samples, frequency);
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D texture;
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
        internal override void Received(string url, byte[] bytes)
        {
            var t = new Texture2D(2, 2);
            texture = t.ReadSize(bytes) ? t : null;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        long responseCode;

        internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; downloadHandler = handler; }
        internal DownloadHandler downloadHandler { get; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        // The request runs to its end before the operation is handed back, so a coroutine that yields it resumes on the next frame.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                byte[] bytes;
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using var response = http.Send(new HttpRequestMessage(HttpMethod.Get, url));
                    responseCode = (long)response.StatusCode;
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                else
                {
                    bytes = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
                    responseCode = 200;
                }
                // A 4xx or 5xx reply leaves the handler unfed here, so GetContent gives null.
                // Unity still passes the error body to the download handler.
                if (!isHttpError) downloadHandler.Received(url, bytes);
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is UriFormatException || e is ArgumentException || e is NotSupportedException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            var op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        /// <summary>
        /// Does nothing in this stub. Unity's Dispose releases the request's native resources and
        /// its download handler.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// audioType is ignored here: the handler reads only a RIFF/WAVE header whatever type is
        /// asked for. Unity picks its decoder from audioType.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, new DownloadHandlerAudioClip());
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }
}
