// Test harness: the backend replacement started once on a free loopback port, and a phone that
// starts the app through the host's own scene and commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Backend
    {
        static string url;
        /// <summary>The API base of the server, started at the first call and stopped when the tests end.</summary>
        public static string Url => url ??= Start();

        static string Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Nursing.sln"))) root = Path.GetDirectoryName(root);
            string dll = new[] { "Debug", "Release" }.Select(c => Path.Combine(root, "stubs", "Server", "bin", c, "net10.0", "Server.dll")).Where(File.Exists).OrderByDescending(File.GetLastWriteTime).First();
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port}") { RedirectStandardOutput = true, RedirectStandardError = true });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { process.Kill(); } catch { } };
            string api = $"http://127.0.0.1:{port}/xh/p/api/";
            using var client = new HttpClient();
            for (int i = 0; i < 200; i++)
            {
                try { if (client.GetAsync($"http://127.0.0.1:{port}/health").Result.IsSuccessStatusCode) return api; }
                catch (AggregateException) { }
                System.Threading.Thread.Sleep(100);
            }
            throw new Exception("the backend replacement did not start");
        }
    }

    /// <summary>One start of the app on a phone whose data folder survives between starts.</summary>
    public sealed class Phone : IDisposable
    {
        public readonly string DataPath;
        readonly StringBuilder log = new StringBuilder();

        /// <summary>Every text the toast has shown, in order.</summary>
        public readonly System.Collections.Generic.List<string> Toasts = new System.Collections.Generic.List<string>();
        readonly Action watchToast;
        int seen;

        /// <summary>The data folder is "data" in a folder of its own: the app writes some files beside it.</summary>
        public Phone(string dataPath = null)
        {
            DataPath = dataPath ?? Path.Combine(Directory.CreateTempSubdirectory("phone").FullName, "data");
            Environment.SetEnvironmentVariable("NURSING_API_URL", Backend.Url);
            Environment.SetEnvironmentVariable("NURSING_PAY_URL", Backend.Url);
            Environment.SetEnvironmentVariable("APP_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("IM_RELAY_PATH", Path.Combine(DataPath, "relay"));
            UnityEngine.Debug.Sink = line => { lock (log) log.AppendLine(line); };
            Player.Out = new StringWriter(log);
            // A new start of the app, as a new process would be: its static events hold nothing of the last start's objects.
            foreach (var field in typeof(GameFacade).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly))
                field.SetValue(null, null);
            Player.Build();
            bool showing = false;
            watchToast = () =>
            {
                var bar = Player.Find("MessagePanel/img_Bg");
                bool now = bar != null && bar.transform.localPosition.y < ToastAway;
                if (now && !showing) Toasts.Add(bar.transform.Find("Text").GetComponent<Text>().text);
                showing = now;
            };
            UnityEngine.Engine.Updaters += watchToast;
            Player.Wait(0.3f);
        }

        public const string Bg = "PhoneLoginPanel/Img_Bg/";
        /// <summary>Where the toast's bar waits above the screen (MessagePanel.prefab).</summary>
        const float ToastAway = 1293;

        /// <summary>Through the guide when it shows, then the password form.</summary>
        public void LogIn(string number = "13800000001", string password = "123456")
        {
            if (Top == "LeadPanel") Do("tap LeadPanel/Scroll View/Viewport/Content/three/Btn_skip");
            Shows("PhoneLoginPanel");
            if (!Find(Bg + "Password").activeSelf) Do("tap " + Bg + "Phone/Btn_ChangePasswordLogin");
            Do("type " + Bg + "Password/InputField_PhoneNumber " + number);
            Do("type " + Bg + "Password/InputField_Password " + password);
            Do("tap " + Bg + "Password/Btn_Login");
        }

        public string Log { get { lock (log) return log.ToString(); } }

        /// <summary>A host command; fails the test when the host refuses it.</summary>
        public void Do(string command)
        {
            int before = Log.Length;
            Player.Command(command);
            string said = Log.Substring(before);
            Assert.False(said.StartsWith("tap ") || said.StartsWith("type ") || said.StartsWith("drag ") || said.StartsWith("no "), said);
        }

        public void Wait(float seconds) => Player.Wait(seconds);
        public void Until(Func<bool> condition, float seconds = 10, string what = "condition") =>
            Assert.True(Player.WaitFor(condition, seconds), what + " not reached; log:\n" + Log);

        public GameObject Find(string path) => Player.Find(path);
        public string Text(string path) => Find(path).GetComponent<Text>().text;
        /// <summary>The panel the user sees on top: the last active one that is shown and touchable.</summary>
        public string Top => Player.Canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha > 0 && g.blocksRaycasts)
            .Select(t => t.name.Replace("(Clone)", "")).LastOrDefault();
        public void Shows(string panel, float seconds = 10) => Until(() => Top == panel, seconds, panel + " on top (now " + Top + ")");
        /// <summary>Waits for a toast with this text, then for the toast to go.</summary>
        public void Toast(string text, float seconds = 10)
        {
            Until(() => Toasts.IndexOf(text, seen) >= 0, seconds, "toast " + text + " (toasts: " + string.Join(", ", Toasts) + ")");
            seen = Toasts.IndexOf(text, seen) + 1;
            Until(() => Find("MessagePanel/img_Bg").transform.localPosition.y >= ToastAway, 5, "toast gone");
            // The eased slide reads as arrived a fraction of a millisecond before it completes and lets
            // the panel take the next toast; a finger is not that fast, so the frame ends first.
            Player.Frame();
        }

        public void Dispose()
        {
            UnityEngine.Engine.Updaters -= watchToast;
            Player.Quit();
            Assert.True(UnityEngine.Engine.Exceptions.Count == 0, "a script threw; log:\n" + Log);
        }
    }
}
