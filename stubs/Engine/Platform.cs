// Stand-in for the Unity engine (not Unity): the phone the player runs on — screen, application
// paths, PlayerPrefs, input and GPS, textures (encoded bytes only, nothing is drawn), JsonUtility,
// and the Android bridge with a billing stand-in that answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1125 by 2436 pixels, unlike Unity, which reports the device's real
        /// screen.
        /// </summary>
        public static int width => 1125;
        public static int height => 2436;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>Setting APP_DATA_PATH; the default is the folder "data" in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("APP_DATA_PATH") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        /// <summary>
        /// Always Android here, whereas Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>There is no browser or dialer: the URL is printed.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Kept in a file in persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File_ => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values => values ?? Load();
        internal static Dictionary<string, string> Load() =>
            values = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
        public static void Save() => File.WriteAllText(File_, JsonSerializer.Serialize(Values));
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static LocationService location { get; } = new LocationService();
        public static Gyroscope gyro { get; } = new Gyroscope();
        /// <summary>
        /// Always false, so no key press is ever seen, the Escape key included, unlike Unity, which
        /// reports a key pressed in the current frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude, horizontalAccuracy;
        public double timestamp;
    }

    /// <summary>GPS: reports the position in the setting GPS_POSITION ("lat,lon").</summary>
    public sealed class LocationService
    {
        /// <summary>
        /// Always true, unlike Unity, which reflects whether the user has turned location on.
        /// </summary>
        public bool isEnabledByUser => true;
        public LocationServiceStatus status { get; private set; }
        /// <summary>
        /// Goes straight to Running without passing through Initializing as Unity does before the
        /// first fix; the overload below ignores its accuracy and distance arguments.
        /// </summary>
        public void Start() => status = LocationServiceStatus.Running;
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters = 10) => Start();
        public void Stop() => status = LocationServiceStatus.Stopped;
        public LocationInfo lastData
        {
            get
            {
                // Each read parses the setting again and stamps the current time, unlike Unity,
                // which returns the last fix and the time it was taken.
                var p = (Environment.GetEnvironmentVariable("GPS_POSITION") ?? "31.2304,121.4737").Split(',');
                return new LocationInfo
                {
                    latitude = float.Parse(p[0], CultureInfo.InvariantCulture),
                    longitude = float.Parse(p[1], CultureInfo.InvariantCulture),
                    horizontalAccuracy = 10,
                    timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                };
            }
        }
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Always the identity rotation, unlike Unity, which reports the device's orientation.
        /// </summary>
        public Quaternion attitude => Quaternion.identity;
    }

    public enum TextureFormat { RGBA32 }
    public enum RenderTextureFormat { Default }
    public enum RenderTextureReadWrite { Default, Linear }

    public class Texture : Object
    {
        internal byte[] encoded;
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Keeps the encoded image bytes; the size is read from a PNG or JPEG header.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || !ReadSize(data, out int w, out int h)) return false;
            encoded = data;
            width = w; height = h;
            return true;
        }
        /// <summary>
        /// Returns the loaded bytes unchanged, so a loaded JPEG comes back as JPEG bytes, unlike
        /// Unity, which always encodes PNG; with nothing loaded, a blank PNG of the texture's size
        /// is made.
        /// </summary>
        public byte[] EncodeToPNG() => encoded ?? Png.Blank(width, height);
        /// <summary>
        /// Gives the same bytes as EncodeToPNG, unlike Unity, which encodes a JPEG.
        /// </summary>
        public byte[] EncodeToJPG() => EncodeToPNG();
        /// <summary>
        /// Does nothing, unlike Unity, which uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Takes the whole active render texture's bytes and size, ignoring the source rectangle
        /// and destination offset that Unity honours; with no active render texture nothing
        /// changes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            if (rt != null) { encoded = rt.encoded; width = rt.width; height = rt.height; }
        }

        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 8 < d.Length;)
                {
                    if (d[i] != 0xFF) return false;
                    int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = d[i + 5] << 8 | d[i + 6];
                        w = d[i + 7] << 8 | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    /// <summary>Writes a blank (transparent) PNG of a size.</summary>
    public static class Png
    {
        public static byte[] Blank(int width, int height)
        {
            width = Math.Max(width, 1); height = Math.Max(height, 1);
            var raw = new byte[(width * 4 + 1) * height];
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, width); BigEndian(header, 4, height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; BigEndian(len, 0, data.Length); s.Write(len);
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c);
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(Texture2D tex) => tex.EncodeToPNG();
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Layout }

    /// <summary>The immediate-mode GUI event that OnGUI reads; the host's drags send MouseDown and MouseDrag.</summary>
    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event { type = EventType.Layout };
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Always makes a new texture and ignores the format, unlike Unity, which reuses pooled
        /// textures; ReleaseTemporary accordingly does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => dest.encoded = source is Texture2D t ? t.EncodeToPNG() : source.encoded;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>Public (and [SerializeField]) fields of [Serializable] classes, as Unity's JsonUtility.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object obj)
        {
            using (var doc = JsonDocument.Parse(json)) Fill(doc.RootElement, obj);
        }

        static IEnumerable<FieldInfo> Fields(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Prefabs.Serialized);

        static void Write(Utf8JsonWriter w, object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object v)
        {
            if (type == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (type.IsPrimitive) w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (typeof(IList).IsAssignableFrom(type))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var item in (IList)v) WriteValue(w, element, item);
                w.WriteEndArray();
            }
            else if (v == null) Write(w, Activator.CreateInstance(type, true));
            else Write(w, v);
        }

        static void Fill(JsonElement e, object obj)
        {
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType));
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object Read(JsonElement v, Type type)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetRawText(), type, CultureInfo.InvariantCulture);
            if (typeof(IList).IsAssignableFrom(type))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(x => Read(x, element)).ToList();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            Fill(v, obj);
            return obj;
        }
    }

    /// <summary>
    /// The Android bridge. The activity's payment methods (aliPay, weichatPay) are a billing stand-in:
    /// it takes no payment and answers unpaid through UnitySendMessage to the PayController object
    /// (on "GameFacade"), unless a test's own call sets AnswerPaid.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Only a test's own call may set this; nothing in the app or the host does.</summary>
        public static bool AnswerPaid { get; set; }
        public const string PayControllerObject = "GameFacade";
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        /// <summary>
        /// Only logs the call and answers the two payment methods; no Java method runs, unlike
        /// Unity, which invokes it on the Java object.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "aliPay") Reply("ALiPayResult", AnswerPaid ? "{\"code\":\"10000\"}" : "{\"code\":\"6001\",\"msg\":\"用户取消\"}");
            else if (methodName == "weichatPay") Reply("WXPayResult", AnswerPaid ? "0" : "-2");
        }
        static void Reply(string method, string result) =>
            Engine.Post(() => GameObject.Find(PayControllerObject)?.SendMessage(method, result));
        /// <summary>
        /// Gives a new object named after the field when an AndroidJavaObject is asked for and
        /// default for any other type, unlike Unity, which reads the real Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default;
        }
        public void Dispose() { }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
