// Stand-in for the Online Maps plug-in (not Online Maps): the map keeps its position, zoom and
// markers and draws nothing. Its enums stay in the app's src/OnlineMapsTypes.cs.
using System.Collections.Generic;
using UnityEngine;

public class OnlineMapsMarker
{
    public double latitude, longitude;
    public Texture2D texture;
    public string label;
}

public class OnlineMaps : MonoBehaviour
{
    public double latitude, longitude;
    public int zoom = 15;
    readonly List<OnlineMapsMarker> list = new List<OnlineMapsMarker>();
    public OnlineMapsMarker[] markers => list.ToArray();

    public OnlineMapsMarker AddMarker(double lon, double lat, string label) => AddMarker(lon, lat, null, label);
    public OnlineMapsMarker AddMarker(double lon, double lat, Texture2D texture, string label)
    {
        var m = new OnlineMapsMarker { latitude = lat, longitude = lon, texture = texture, label = label };
        list.Add(m);
        return m;
    }
    public void RemoveAllMarkers() => list.Clear();
}

public class OnlineMapsTextureControl : MonoBehaviour { }
