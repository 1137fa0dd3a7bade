// Stand-ins for plug-ins that reach the phone's system (not the real plug-ins): ApplicationChrome
// (the Android status bar, its state kept), NativeGallery (hands back the picture file the setting
// GALLERY_PICTURE names, by default a blank PNG beside this library), GMap.NET's ConvertGPS, the
// LX dispatcher to the main thread, and AOT's callback attribute.
using System;
using System.IO;
using UnityEngine;

public static class ApplicationChrome
{
    public enum States { Visible, TranslucentOverContent, Hidden }
    public static States statusBarState { get; set; } = States.Visible;
}

public static class NativeGallery
{
    public enum Permission { Granted = 1 }
    public delegate void MediaPickCallback(string path);
    public delegate void MediaPickMultipleCallback(string[] paths);

    /// <summary>The picture the user "picks": setting GALLERY_PICTURE, else stubs/gallery.png.</summary>
    public static string Picture => Environment.GetEnvironmentVariable("GALLERY_PICTURE") ?? Path.Combine(AppContext.BaseDirectory, "gallery.png");

    /// <summary>The pick reaches the callback before the call returns, as the app's callers read it.</summary>
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*", int maxSize = -1)
    {
        callback(Picture);
        return Permission.Granted;
    }
    public static Permission GetImagesFromGallery(MediaPickMultipleCallback callback, string title = "", string mime = "image/*", int maxSize = -1)
    {
        callback(new[] { Picture });
        return Permission.Granted;
    }
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true, bool linearColorSpace = false)
    {
        var texture = new Texture2D(2, 2);
        return File.Exists(imagePath) && texture.LoadImage(File.ReadAllBytes(imagePath)) ? texture : null;
    }
}

namespace NativeGalleryNamespace
{
    public static class NativeGalleryPlugin { }
}

namespace GMap.NET.Util
{
    /// <summary>WGS-84 to GCJ-02 (the offset used by Chinese map providers), as "lat|lon".</summary>
    public static class ConvertGPS
    {
        const double A = 6378245.0, EE = 0.00669342162296594323;
        public static string gps84_To_Gcj02(double lat, double lon)
        {
            double dLat = Lat(lon - 105.0, lat - 35.0), dLon = Lon(lon - 105.0, lat - 35.0);
            double radLat = lat / 180.0 * Math.PI;
            double magic = 1 - EE * Math.Sin(radLat) * Math.Sin(radLat), sqrtMagic = Math.Sqrt(magic);
            dLat = dLat * 180.0 / (A * (1 - EE) / (magic * sqrtMagic) * Math.PI);
            dLon = dLon * 180.0 / (A / sqrtMagic * Math.Cos(radLat) * Math.PI);
            return (lat + dLat) + "|" + (lon + dLon);
        }
        static double Lat(double x, double y) =>
            -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x))
            + (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0
            + (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0
            + (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
        static double Lon(double x, double y) =>
            300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x))
            + (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0
            + (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0
            + (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
    }
}

namespace LX.Common.Threading
{
    /// <summary>Runs an action on the main thread, during the next frame.</summary>
    public static class Dispatcher
    {
        public static void Run(Action action) => Engine.Post(action);
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

// Namespaces the app only names in using lines.
namespace MLSpace { public static class MLSpaceNamespace { } }
namespace JsonStruct { public static class JsonStructNamespace { } }
