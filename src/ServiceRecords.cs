/*
 * Shows one service record row: Awake finds three child Text fields by name, and SetServiceInfo
 * fills them with the service name, date text and remaining count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ServiceRecords : MonoBehaviour {

    //服务名称
    internal Text serviceName;

    //数据时间
    internal Text dataTime;

    //剩余服务时间
    internal Text Surplus;

    private void Awake()
    {
        serviceName = transform.Find("ordername").GetComponent<Text>();
        dataTime = transform.Find("ordermoney").GetComponent<Text>();
        Surplus = transform.Find("Surplus").GetComponent<Text>();
    }

    public void SetServiceInfo(string servicename,string datatime,string surplus)
    {
        Debug.Log(surplus);
        serviceName.text = servicename;
        dataTime.text = datatime;
        // The remaining count is wrapped as 剩余:N次, so "3" shows 剩余:3次.
        Surplus.text = "剩余:"+ surplus +"次";
    }
}
