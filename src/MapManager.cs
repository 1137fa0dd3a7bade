/*
 * Turns the device's location fix and a target's coordinates into a map view and a travel summary.
 * StartGPS is a coroutine that starts the location service, waits for a fix and converts it with
 * ConvertGPS, then calls InitMaps. InitMaps centres the map, places the user and target markers,
 * and computes the distance with GetDistance. GetDistance stores metres in the static Dic, which
 * InitMaps then uses to pick a zoom level and to estimate travel time. ConvertTimer reports the
 * distance text, hours and minutes through MapInfoCallback.
 */
using UnityEngine;
using System.Collections;
using System;
using NimUtility;
using System.Collections.Generic;
using Newtonsoft.Json;
using NimUtility.Json;

/// <summary>
/// Gets the phone's GPS fix, puts the user and the target on an Online Maps view,
/// and reports distance and travel time through MapInfoCallback.
/// </summary>
public class MapManager :BaseManager {
    /// <summary>
    /// GetDistance multiplies the central angle by this, so distances come out in metres.
    /// </summary>
    const float EARTH_RADIUS = 6371010;//地球半径(单位m)
    /// <summary>
    /// 唯一一份GPS定位 纬度
    /// </summary>
    private string lat;
    /// <summary>
    /// 唯一一份GPS定位 经度
    /// </summary>
    private string lon;


    /// <summary>
    /// 需要知道 目标纬度
    /// </summary>
    private string Targetlat;
    /// <summary>
    /// 目标经度
    /// </summary>
    private string Targetlon;
    /// <summary>
    /// Holds the converted fix as latitude and longitude joined by '|', split apart in StartGPS.
    /// </summary>
    private string Coordinate;

    /// <summary>
    /// Invoked by ConvertTimer with no null check, so it must be assigned before StartGPS reaches
    /// InitMaps.
    /// </summary>
    public static Action<string,int,int> MapInfoCallback;

    /// <summary>
    /// Last distance in metres written by GetDistance; InitMaps reads it right after that call, so
    /// the call order there matters.
    /// </summary>
    private static double Dic;

    public MapManager(GameFacade facade) : base(facade)
    {

    }

    /// <summary>
    /// Each failure path shows a message and ends the coroutine early. Target coordinates arrive as
    /// strings and go through double.Parse, which throws on non-numeric text.
    /// </summary>
    public IEnumerator StartGPS(string targetlat, string targetlon,OnlineMaps onlineMaps)
    {

        if (!Input.location.isEnabledByUser)
        {
            facade.ShowMessage("请启用GPS定位");
            Debug.Log("请启用GPS定位");
            yield break;
        }

        // Arguments are desired accuracy and update distance, both in metres.
        Input.location.Start(10,10);
        int maxWait = 20;
        // Polls once a second for up to 20 seconds; maxWait reaching 0 means the service was still
        // initializing, treated as a timeout.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        if (maxWait < 1)
        {
            facade.ShowMessage("请启用GPS定位");
            Debug.Log("GPS服务超时");
            yield break;
        }
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            facade.ShowMessage("请启用GPS定位");
            Debug.Log("无法确定设备位置");
            yield break;
        }

        // lastData is read once, so later location updates are not used until StartGPS runs again.
        Coordinate = GMap.NET.Util.ConvertGPS.gps84_To_Gcj02(Input.location.lastData.latitude, Input.location.lastData.longitude);
        // 用户经纬度
        lat = Coordinate.Substring(0, Coordinate.LastIndexOf("|"));
        lon = Coordinate.Substring(Coordinate.LastIndexOf("|") + 1);
        Debug.Log("目标纬度：" + targetlat + "目标经度：" + targetlon);
        // 老人经纬度

        InitMaps(double.Parse(lat), double.Parse(lon), double.Parse(targetlat), double.Parse(targetlon), onlineMaps);

        // Only delays the end of the coroutine; the map and callback are already done by this
        // point.
        yield return new WaitForSeconds(3);

    }

    private void InitMaps(double lat,double lon,double TargetLat,double TargetLon, OnlineMaps onlineMaps)
    {

        // Centres on the plain average of both points, e.g. latitudes 30 and 32 give 31.
        onlineMaps.latitude = lat / 2 + TargetLat / 2 ;
        onlineMaps.longitude = lon / 2 + TargetLon / 2 ;
        onlineMaps.RemoveAllMarkers();
        onlineMaps.AddMarker(lon, lat, facade.HomeImg, string.Empty);
        onlineMaps.AddMarker(TargetLon, TargetLat, facade.MapsNursingImg, string.Empty);
        // Marker positions become strings because GetDistance takes string pairs; its returned
        // text is dropped here, and the call is made to set Dic.
        string[] stringfirstposition = new string[] { onlineMaps.markers[0].latitude.ToString(), onlineMaps.markers[0].longitude.ToString() };
        string[] stringsecondposition = new string[] { onlineMaps.markers[1].latitude.ToString(), onlineMaps.markers[1].longitude.ToString() };
        GetDistance(stringfirstposition, stringsecondposition);
        onlineMaps.zoom = SetZoom(Dic);
        // Divides by an assumed speed of about 20 km/h in metres per second, so 1000 m gives about
        // 180 seconds.
        ConvertTimer(Dic / 5.555555820465088, stringfirstposition, stringsecondposition);


    }

    /// <summary>
    /// 设置瓦片 层级
    /// </summary>
    /// <param name="Dic"></param>
    /// <returns></returns>
    private int SetZoom(double Dic)
    {
        // Each band roughly doubles the distance of the one before, e.g. 1500 m gives zoom 13.
        if (Dic < 270)
        {
            return 16;
        }
        else if (Dic > 270 && Dic < 520)
        {
            return 15;
        }
        else if (Dic > 520 && Dic < 1000)
        {

            return 14;

        }
        else if (Dic > 1000 && Dic < 2000)
        {

            return 13;

        }
        else if (Dic > 2000 && Dic < 4000)
        {

            return 12;

        }
        else if (Dic > 4000 && Dic < 8000)
        {

            return 11;

        }
        else if (Dic > 8000 && Dic < 16000)
        {

            return 10;

        }
        else if (Dic > 16000 && Dic < 32000)
        {

            return 9;

        }
        else if (Dic > 32000 && Dic < 64000)
        {

            return 8;

        }
        else if (Dic > 64000 && Dic < 128000)
        {

            return 7;

        }
        else if (Dic > 128000 && Dic < 256000)
        {

            return 6;

        }
        else if (Dic > 256000 && Dic < 512000)
        {

            return 5;

        }
        else if (Dic > 512000 && Dic < 1024000)
        {

            return 4;

        }
        else
        {
            return 3;

        }


    }

    /// <summary>
    /// Haversine distance; each array holds latitude then longitude in degrees. A null array or
    /// null first element returns the unknown-position text and leaves Dic unchanged.
    /// </summary>
    internal static string GetDistance(string[] pos1, string[] pos2)
    {
        if (pos1 == null || pos2 == null || pos1[0] == null || pos2[0] == null)
        {
            return "位置未知";
        }
        double dRadLat1 = Rad(double.Parse(pos1[0]));
        double dRadLng1 = Rad(double.Parse(pos1[1]));
        double dRadLat2 = Rad(double.Parse(pos2[0]));
        double dRadLng2 = Rad(double.Parse(pos2[1]));
        double a = dRadLat1 - dRadLat2;
        double b = dRadLng1 - dRadLng2;
        double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a/2),2) + Math.Cos(dRadLat1)*Math.Cos(dRadLat2)*Math.Pow(Math.Sin(b/2),2) ))*EARTH_RADIUS;
        Dic = result;
        // Above 1000 m the text switches to kilometres with two decimals, e.g. 2345.6 m gives 2.35
        // km.
        if (result > 1000) //米
        {
            
            double kResult = result / 1000;
            
            return kResult.ToString("0.00") + "公里";
        }
        
        return result.ToString("0.00") + "米";
    }

    /// <summary>
    /// Splits seconds into whole hours and leftover minutes, dropping seconds: 5000 gives h=1 and
    /// m=(5000%3600)/60=23. It calls GetDistance again for the text, which rewrites Dic with the
    /// same value.
    /// </summary>
    private static void ConvertTimer(double secondTime, string[] pos1, string[] pos2) //h:m:s 时分秒 
    {
        int minute = 60;     //初始化 分钟为60
        int hour = 60 * 60;   //初始化 小时为3600

        int h = (int)secondTime / hour;        //换算成小时单位
        int m = ((int)secondTime % hour) / minute;  //换算成分钟单位
        MapInfoCallback(GetDistance(pos1, pos2), h, m);
        Debug.Log("需要:" + h + "小时，" + m + "分钟");
    }


    /// <summary>
    /// StartGPS never stops the service itself, so callers end location updates here.
    /// </summary>
    public void StopGPS()
    {
        Input.location.Stop();
    }

    /// <summary>
    /// Degrees to radians, e.g. 180 gives π.
    /// </summary>
    private static double Rad(double d)
    {
        return d * Math.PI / 180.0;
    }



}
