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
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>Sends on a worker thread and hands the result to the main thread.</summary>
        internal static void Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers,
            Action<long, byte[], Dictionary<string, string>, string> done)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                long status = 0; byte[] data = new byte[0]; string error = null;
                var responseHeaders = new Dictionary<string, string>();
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        string path = new Uri(url).LocalPath;
                        if (System.IO.File.Exists(path)) { status = 200; data = System.IO.File.ReadAllBytes(path); }
                        else error = "Cannot connect to destination host";
                        Engine.Post(() => done(status, data, responseHeaders, error));
                        return;
                    }
                    var request = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    if (headers != null) foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var response = await client.SendAsync(request))
                    {
                        status = (long)response.StatusCode;
                        data = await response.Content.ReadAsByteArrayAsync();
                        foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        if (status >= 400) error = status + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
                Engine.Post(() => done(status, data, responseHeaders, error));
            });
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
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
        public long responseCode { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public override bool keepWaiting => !isDone;
        internal event Action Completed;

        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Http.Send(postData == null ? "GET" : "POST", url, postData, "application/x-www-form-urlencoded",
                headers?.Where(h => h.Key != "Content-Type").ToDictionary(h => h.Key, h => h.Value),
                (status, data, responseHeaders, err) =>
                {
                    responseCode = status; _bytes = data; this.responseHeaders = responseHeaders; error = err;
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
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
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

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        bool aborted;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Http.Send(method, url, null, null, null, (status, data, h, err) =>
            {
                if (aborted) return;
                responseCode = status;
                error = err;
                isNetworkError = err != null && status == 0;
                isHttpError = status >= 400;
                if (downloadHandler != null) { downloadHandler.received = data; downloadHandler.isDone = true; }
                isDone = true;
                op.Finish();
            });
            return op;
        }
        public void Abort() => aborted = true;
        public void Dispose() { }
    }
}
