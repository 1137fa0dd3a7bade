/*
 * Starts Alipay and WeChat payments on Android. Each entry point stores its callback, posts the
 * order remarks and id to the payment server, and hands the server's reply to a method on the
 * current Android activity. Results come back through ALiPayResult and WXPayResult, which pass
 * them to the stored callback. Awake must run before any payment, because it sets the static
 * instance and the activity that every native call uses.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PayController : MonoBehaviour
{
    public static PayController instance;
    public Action<PayResultState> WechatCallback;
    public Action<string> AliCallback;
    private static AndroidJavaObject activity;
    void Awake()
    {
        instance = this;
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
    }

  //点击支付宝支付-联动
    public void AliPayClick(string remarks, string oid, Action<string> callback)
    {
        // A null callback leaves the previous one in place, so ALiPayResult keeps reporting to the
        // last non-null callback.
        if (callback != null)
        {
            AliCallback = callback;
        }
        StartCoroutine(GetAliPay(remarks, oid));
    }
    IEnumerator GetAliPay(string remarks, string oid)
    {
        // The NURSING_PAY_URL environment variable, when set, replaces the default base address.
        string url = (System.Environment.GetEnvironmentVariable("NURSING_PAY_URL") ?? "https://www.payment-server.example/xh/p/api/") + "alipay/alipay";
        WWWForm wf = new WWWForm();

        wf.AddField("data", InitOrderInfo(remarks,oid));
        using WWW www = new WWW(url, wf);
        yield return www;
        // A failed request starts no payment; the callback hears of it as a failure.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            AliCallback(string.Empty);
            yield break;
        }
        // Passes the server's reply text unchanged to the native aliPay method as its order
        // string.
        ShowALiPay(www.text);
    }
    /// <summary>
    /// Encodes twice. The Info object is serialized to JSON, that JSON string becomes the info
    /// field of a second object, and the second object's JSON is what the data form field carries.
    /// </summary>
    private string InitOrderInfo(string remarks, string oid)
    {
        Info info = new Info();
        info.remarks = remarks;
        info.oid = oid;
        string infoJson = JsonUtility.ToJson(info);
        PayOrderInfo payInfo = new PayOrderInfo();
        payInfo.info = infoJson;
        //data：App支付请求参数字符串，主要包含商户的订单信息， 由客户端发起请求时传入。
        return JsonUtility.ToJson(payInfo);
    }
    void ShowALiPay(string orderInfo)
    {
        activity.Call("aliPay", orderInfo);
    }
    /// <summary>
    /// 支付宝回调结果
    /// </summary>
    /// <param name="result"></param>
    public void ALiPayResult(string result)
    {
        Debug.Log(result);
        AliCallback(result);
    }
    /// <summary>
    /// 微信支付-联动
    /// </summary>
    public void WeChatPay(string remarks,string oid, Action<PayResultState> action)
    {
        // Unlike AliPayClick, this always replaces the callback, even with null.
        WechatCallback = action;
        StartCoroutine(GetWeChatPay(remarks, oid));
    }
    void ShowWeChatPay(string appId, string partnerId, string prepayId, string nonceStr, string timeStamp, string sign)
    {
        activity.Call("weichatPay", appId, partnerId, prepayId, nonceStr, timeStamp, sign);
    }
    IEnumerator GetWeChatPay(string remarks,string oid)
    {
        string url = (System.Environment.GetEnvironmentVariable("NURSING_PAY_URL") ?? "https://www.payment-server.example/xh/p/api/") + "wxpay/wxpay";
        WWWForm wf = new WWWForm();
        wf.AddField("data", InitOrderInfo(remarks, oid));
        using WWW www = new WWW(url,wf);
        yield return www;
        Debug.Log(www.text);
        // The response must be a JSON object with appid, partnerid, prepayid, noncestr, timestamp
        // and sign; a failed request, or a reply without them (an error message, a page that is not
        // JSON), starts no payment and the callback hears of it as a failure.
        if (!string.IsNullOrEmpty(www.error) || !www.text.Contains("\"prepayid\""))
        {
            WechatCallback(PayResultState.Fail);
            yield break;
        }
        // The field values are read as strings and passed on in the order the native weichatPay
        // method takes them.
        JsonData jsondata = JsonMapper.ToObject(www.text);
        string appId = jsondata["appid"].ToString();
        string partnerId = jsondata["partnerid"].ToString();
        string prepayId = jsondata["prepayid"].ToString();
        string nonceStr = jsondata["noncestr"].ToString();
        string timeStamp = jsondata["timestamp"].ToString();
        string sign = jsondata["sign"].ToString();

        ShowWeChatPay(appId,partnerId, prepayId, nonceStr, timeStamp, sign);
    }
    /// <summary>
    /// 微信回调结果
    /// </summary>
    /// <param name="result"></param>
    public void WXPayResult(string result)
    {
        // The result must be an integer string matching a PayResultState value. int.Parse throws
        // on anything else, and then the callback is not called.
        PayResultState payresult = (PayResultState)int.Parse(result);
        WechatCallback(payresult);
    }
}
internal class PayOrderInfo
{
    public string info;
}
class Info
{
    public string remarks = string.Empty;
    public string onumber;
    public string gid;
    public string gnum;
    public string uid;
    public string oid = string.Empty;
    public string paid;
    public string nid;
}
