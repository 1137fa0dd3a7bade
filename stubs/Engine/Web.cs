// Stand-in for the Unity engine (not Unity): WWW, WWWForm and UnityWebRequest make real HTTP requests
// (HttpClient; file:// URLs read the file); replies and errors reach the app on the main thread; a status
// of 400 or more is an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// HTTP goes through one HttpClient on a worker thread and each reply is posted back to the
    /// main thread, while several members here take fewer options than Unity's and do nothing on
    /// Dispose.
    /// </summary>
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>A GET, or a form POST when there is a body, sent on a worker thread; the result goes to the main thread.</summary>
        internal static void Send(string url, byte[] body, Action<long, byte[], string> done)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                long status = 0; byte[] data = new byte[0]; string error = null;
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        string path = new Uri(url).LocalPath;
                        if (System.IO.File.Exists(path)) { status = 200; data = System.IO.File.ReadAllBytes(path); }
                        else error = "Cannot connect to destination host";
                    }
                    else
                    {
                        var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
                        if (body != null)
                        {
                            request.Content = new ByteArrayContent(body);
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        }
                        using (var response = await client.SendAsync(request))
                        {
                            status = (long)response.StatusCode;
                            data = await response.Content.ReadAsByteArrayAsync();
                            if (status >= 400) error = status + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
                Engine.Post(() => done(status, data, error));
            });
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] _bytes = new byte[0];
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting => !isDone;
        internal event Action Completed;

        /// <summary>A POST of the form, or a GET without one.</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Http.Send(url, form?.data, (status, data, err) =>
            {
                _bytes = data; error = err;
                isDone = true;
                Completed?.Invoke();
            });
        }

        public string text => Encoding.UTF8.GetString(_bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(_bytes);
                return t;
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received = new byte[0];
        public void Dispose() { }
    }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The readable flag is ignored here.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                return t.LoadImage(received) ? t : null;
            }
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        bool aborted;

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        /// <summary>A GET.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Http.Send(url, null, (status, data, err) =>
            {
                if (aborted) return;
                error = err;
                isNetworkError = err != null && status == 0;
                isHttpError = status >= 400;
                if (downloadHandler != null) downloadHandler.received = data;
                isDone = true;
                op.isDone = true;
            });
            return op;
        }
        /// <summary>
        /// Only drops the reply, so isDone stays false and the operation never completes, while
        /// Unity's Abort ends the request and marks it done with an error.
        /// </summary>
        public void Abort() => aborted = true;
        public void Dispose() { }
    }
}
