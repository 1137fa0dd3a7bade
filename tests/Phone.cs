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

        public Phone(string dataPath = null, string relay = null)
        {
            DataPath = dataPath ?? Directory.CreateTempSubdirectory("phone").FullName;
            Environment.SetEnvironmentVariable("NURSING_API_URL", Backend.Url);
            Environment.SetEnvironmentVariable("NURSING_PAY_URL", Backend.Url);
            Environment.SetEnvironmentVariable("APP_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("IM_RELAY_PATH", relay ?? Path.Combine(DataPath, "relay"));
            UnityEngine.Debug.Sink = line => { lock (log) log.AppendLine(line); };
            Player.Out = new StringWriter(log);
            Player.Build();
            Player.Wait(0.3f);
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
        public string Input(string path) => Find(path).GetComponent<InputField>().text;
        /// <summary>The panel the user sees on top: the last active one that is shown and touchable.</summary>
        public string Top => Player.Canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha > 0 && g.blocksRaycasts)
            .Select(t => t.name.Replace("(Clone)", "")).LastOrDefault();
        public void Shows(string panel, float seconds = 10) => Until(() => Top == panel, seconds, panel + " on top (now " + Top + ")");
        /// <summary>Waits for a toast with this text.</summary>
        public void Toast(string text, float seconds = 10) => Until(() => Log.Contains("toast " + text) || Find("MessagePanel/img_Bg/Text").GetComponent<Text>().text == text, seconds, "toast " + text);
        public bool Errors => UnityEngine.Engine.Exceptions.Count > 0;

        public void Dispose() => Player.Quit();
    }
}
