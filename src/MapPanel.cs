/*
 * Polls the server every 10 seconds for the assigned driver's coordinates and passes them to the
 * map once a driver has taken the order. InvokeGPSMap starts the poll, CancelGpsInvoke stops it,
 * and disabling the component also calls Facade.StopGPS.
 */
using UnityEngine;

using LitJson;
using UnityEngine.Events;

public class MapPanel : MonoBehaviour
{
    internal OrderInfoPanel orderInfoPanel;
    JsonData data;
    const string CoordinateURL = "user/jwd_sel";
    OrderInfo orderInfo;

    void Start()
    {
        // OrderInfoPanel must sit on the same GameObject; StartMaps reaches the Facade through it.
        orderInfoPanel = GetComponent<OrderInfoPanel>();
    }

    //司机已经接单
    public void InvokeGPSMap(OrderInfo OrderInfo)
    {
        orderInfo = OrderInfo;
        // The first call comes after no delay, then repeats every 10 s. The string must match the
        // StartMaps method name.
        InvokeRepeating("StartMaps", 0, 10);
    }

    //呼唤GPS已经接单司机经纬度
    void StartMaps()
    {
        WWWForm form = new WWWForm();
        form.AddField("type", "user");
        form.AddField("typeid", orderInfoPanel.Facade.playManager.typeID);
        form.AddField("aid", orderInfo.Attendant);//已接单司机id

        orderInfoPanel.Facade.OnNetworkAccess(CoordinateURL, form, GetAttendantCallback, false);
    }

    void GetAttendantCallback(string js)
    {
        Debug.Log(js);
        data = JsonMapper.ToObject(js);
        // aid is parsed before the jwd check, so a response without data.aid fails even when no
        // coordinates are needed.
        int aid = int.Parse(data["data"]["aid"].ToString());
        if (data["data"]["jwd"] != null)
        {
            string jwd = data["data"]["jwd"].ToString();
            string[] jwdArr = jwd.Split(',');
            // Coordinates are used only if they belong to the driver on this order. The "a,b"
            // string is split so that the first part goes first and the second part second into
            // Facade.StartMaps.
            if (aid.Equals(int.Parse(orderInfo.Attendant)))
            {
                Debug.Log(jwdArr[0] + "纬度");
                Debug.Log(jwdArr[1] + "经度");
                orderInfoPanel.Facade.StartMaps(jwdArr[0], jwdArr[1], orderInfoPanel.Facade.onlineMaps);
            }
        }


    }

    public void CancelGpsInvoke()
    {
        CancelInvoke("StartMaps");
    }

    private void OnDisable()
    {
        orderInfoPanel.Facade.StopGPS();
    }
}
