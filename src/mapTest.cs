/*
 * Reads the device's GPS position, converts it with ConvertGPS.gps84_To_Gcj02, centres an
 * OnlineMaps map on it and logs the distance from there to a fixed marker. StartGPS waits up to 20
 * seconds for the location service to start and gives up on a timeout or a failure. OnDisable
 * stops the service. GetDistance is a static haversine helper that formats its result in metres or
 * kilometres.
 */
using GMap.NET.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class mapTest : MonoBehaviour
{
    public OnlineMaps onlineMaps;
    public OnlineMapsTextureControl textureControl;
    const float EARTH_RADIUS = 6371010f;
    string lat;
    string lon;
    string Coordinate;
     void Start()
    {
    }
    void UpdateMapsGps()
    {
        StartCoroutine(StartGPS());
    }
    IEnumerator StartGPS()
    {
        if (!Input.location.isEnabledByUser)
        {
            Debug.Log("请启用GPS定位");
            yield break;
        }
        //开启定位服务，里面的数值是精度，值越低越精准，越高越快
        Input.location.Start(10, 10);
        //等待时间，默认20s超时
        int maxWait = 20;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        //定位服务初始化倒计时20s
        if (maxWait < 1)
        {
            print("GPS服务超时");
            yield break;
        }
        //定位失败，放回并提示，状态值在程序运行时是有可能变成这个值的，如设置中关闭定位服务
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            Debug.Log("无法确定设备位置");
            yield break;
        }
        //获取数据（经度/纬度/时间）
        Debug.Log("N:" + Input.location.lastData.latitude + " E:" + Input.location.lastData.longitude);
        Debug.Log(" Time:" + Input.location.lastData.timestamp);
        Coordinate = ConvertGPS.gps84_To_Gcj02(Input.location.lastData.latitude, Input.location.lastData.longitude);
        // The converted coordinate comes back as one string, with latitude before the last '|' and
        // longitude after it.
        lat = Coordinate.Substring(0, Coordinate.LastIndexOf("|"));
        lon = Coordinate.Substring(Coordinate.LastIndexOf("|") + 1);
        Debug.Log(lat + ":::" + lon);
        InitMaps(double.Parse(lat), double.Parse(lon));
        yield return new WaitForSeconds(100);
    }
    private void InitMaps(double lat, double lon)
    {
        onlineMaps.latitude = lat;
        onlineMaps.longitude = lon;
        onlineMaps.RemoveAllMarkers();
        //AddMarker
        onlineMaps.AddMarker(lon, lat, "0");
        onlineMaps.AddMarker(121.212419, 31.126752, "1");
        var post1 = new string[] { onlineMaps.markers[0].latitude.ToString(), onlineMaps.markers[0].longitude.ToString() };
        var post2 = new string[] { onlineMaps.markers[1].latitude.ToString(), onlineMaps.markers[1].longitude.ToString() };
        Debug.Log(GetDistance(post1, post2));
    }
    static internal string GetDistance(string[] pos1, string[] pos2)
    {
        // Returns a fixed unknown-location text when either array, or its latitude, is null.
        // Otherwise both arrays need a parseable latitude at index 0 and longitude at index 1.
        if (pos1 == null || pos2 == null || pos1[0] == null || pos2[0] == null)
        {
            return "位置未知";
        }
        double lat1 = Rad(double.Parse(pos1[0]));
        double lng1 = Rad(double.Parse(pos1[1]));
        double lat2 = Rad(double.Parse(pos2[0]));
        double lng2 = Rad(double.Parse(pos2[1]));
        double a = lat1 - lat2;
        double b = lng1 - lng2;
        // Haversine distance in metres, using a 6371010 m radius. Two points 0.01° of latitude
        // apart give about 1111.95 m, which is over 1000 and so is returned as 1.11 in kilometres.
        double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(b / 2), 2))) * EARTH_RADIUS;
        if (result > 1000)
        {
            var dis = result / 1000;
            return dis.ToString("0.00") + "公里";
        }
        else
        {
            return result.ToString("0.00") + "米";
        }
    }
    //停止定位
    void StopGPS()
    {
        Input.location.Stop();
    }
    private static double Rad(double d)
    {
        return d * Math.PI / 180.0;
    }
    private void OnDisable()
    {
        StopGPS();
    }
}
