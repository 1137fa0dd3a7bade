/*
 * Shows one order in one of two layouts, chosen by whether the order has been received. The
 * accepted layout has map, carer details, chat, call and confirm; the waiting layout has chat and
 * cancel. Each entry copies the base order into orderinfo and fills the chosen layout. It then
 * asks the server for the chat target; for accepted orders it also asks for server time to decide
 * whether confirm is enabled. Distance and arrival time come in through
 * MapManager.MapInfoCallback. Cancelling requests a refund chosen by pay type, then cancels the
 * order. Back stops GPS and returns to the order list.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OrderInfoPanel : BasePanel
{
    /// <summary>
    /// Component on the same object; it runs the GPS map for accepted orders, and its repeating
    /// call is cancelled on back.
    /// </summary>
    internal MapPanel mapPanel;
    internal CanvasGroup group;
    internal Transform AcceptedParent;//已经接受
    internal Button BackBtn;
    internal Button ChatBtn;
    internal Button MapBtn;
    internal Text NursingTimeText;
    internal Text PlaceOrderTimeText;
    internal Text OrderNumText;
    internal Text CreatTimeText;
    internal Text PatientNameText;
    internal Text PatientPhoneText;
    internal Text PatientInfoText;
    internal Button ConfirmedOrderBtn;
    internal Text nursingForwardTitle;
    internal GameObject Confirmationbox;
    internal Text nursingNameText;
    internal Text nursingphoneText;
    internal Button phonenumDial;
    internal Text nursingdicText;
    internal Text nursingdictimeText;

    //-----------------------------------------------
    internal Transform AcceptanceParent; //未接受界面
    internal Button AcceptanceChatBtn;

    internal Button CancelOrderBtn;
    internal Text AcceptanceNursingTimeText;
    internal Text AcceptancePlaceOrderTimeText;
    internal Text AcceptanceOrderNumText;
    internal Text AcceptanceCreatTimeText;
    internal Text AcceptancePatientNameText;
    internal Text AcceptancePatientPhoneText;
    internal Text AcceptancePatientInfoText;

    internal string DicStr;//护理员与目的地的距离
    internal string DicTime;//需要的时间
    /// <summary>
    /// Chat target filled by OpenChatBox and passed by both chat buttons; it stays null until the
    /// lookup succeeds.
    /// </summary>
    internal string TargetYunXinID;
    internal string TargetYunXinName;

    private const string head = "Img_Bg/";
    private const string WXrefundURL = "wxpay/refund";
    private const string ALIrefundURL = "alipay/refund";
    private const string NursingInfoUrl = "user/order_attendinfo";
    private const string orderCancel = "order/order_cancel";
    private const string CurrTimeUrl = "user/date";

    /// <summary>
    /// Copy of the base orderInfo taken in InitOrderInfo; most methods here read this field.
    /// </summary>
    internal OrderInfo orderinfo;
    #region Mono
    private void Awake()
    {
        mapPanel = GetComponent<MapPanel>();
        group = GetComponent<CanvasGroup>();
        BackBtn = transform.Find(head + "Title/Bg/Return").GetComponent<Button>();
        //订单已经被接受显示的界面
        AcceptedParent = transform.Find(head + "Accepted");
        ChatBtn = AcceptedParent.Find("Confirmation box/chatbg/chat").GetComponent<Button>();
        MapBtn = AcceptedParent.Find("orderstation/mapBg").GetComponent<Button>();
        NursingTimeText = AcceptedParent.Find("orderstation/nuringTime/nuringtime").GetComponent<Text>();
        PlaceOrderTimeText = AcceptedParent.Find("orderstation/ordercreatTime/creattime").GetComponent<Text>();
        OrderNumText = AcceptedParent.Find("orderstation/Orderinfo/ordernum/Text").GetComponent<Text>();
        CreatTimeText = AcceptedParent.Find("orderstation/Orderinfo/creattime/Text").GetComponent<Text>();
        PatientNameText = AcceptedParent.Find("orderstation/Orderinfo/patientname/Text").GetComponent<Text>();
        PatientPhoneText = AcceptedParent.Find("orderstation/Orderinfo/patientphone/Text").GetComponent<Text>();
        PatientInfoText = AcceptedParent.Find("orderstation/Orderinfo/patientinfo/Text").GetComponent<Text>();
        ConfirmedOrderBtn = AcceptedParent.Find("Confirmation box/ConfirmedOrderbtn").GetComponent<Button>();
        ConfirmedOrderBtn.onClick.AddListener(
            ()=> 
            {
                // Passes the current order to the evaluation panel, which reads its Oid when
                // submitting.
                Facade.uIManager.PushPanel(UIPanelType.OrderEvaluationPanel,null,orderInfo);
            });
        Confirmationbox = AcceptedParent.Find("Confirmation box").gameObject;
        //护理员的信息
        nursingForwardTitle = AcceptedParent.Find("orderstation/mapBg/nuringforwd").GetComponent<Text>();
        MapBtn.onClick.AddListener(() => { _uIManager.PushPanel(UIPanelType.MapInfoPanel); });
        ChatBtn.onClick.AddListener(() => 
        {
            Facade.uIManager.PushPanel(UIPanelType.DialoguePanel);
            Facade.OpenChatPanel(TargetYunXinID, TargetYunXinName);
        });

        nursingNameText = AcceptedParent.Find("orderstation/Mapinfo/nursingtname/Text").GetComponent<Text>();
        nursingphoneText = AcceptedParent.Find("orderstation/Mapinfo/nursingphone/Text").GetComponent<Text>();
        // The phone Text carries its own Button, so tapping the number opens a tel URL with that
        // text.
        phonenumDial = nursingphoneText.GetComponent<Button>();
        nursingdicText = AcceptedParent.Find("orderstation/Mapinfo/nursingdic/Text").GetComponent<Text>();
        nursingdictimeText = AcceptedParent.Find("orderstation/Mapinfo/nursingdictime/Text").GetComponent<Text>();

        // Subscribed once in Awake and removed in OnDestroy, so a destroyed panel gets no reports.
        MapManager.MapInfoCallback += GetMapInfo;
        phonenumDial.onClick.AddListener(()=> { Application.OpenURL("tel://" + nursingphoneText.text); });
        //订单处在等待被智护订单中显示的界面
        AcceptanceParent = transform.Find(head + "Acceptance");
        AcceptanceNursingTimeText = AcceptanceParent.Find("orderstation/nuringTime/nuringtime").GetComponent<Text>();
        AcceptancePlaceOrderTimeText = AcceptanceParent.Find("orderstation/ordercreatTime/creattime").GetComponent<Text>();
        AcceptanceOrderNumText = AcceptanceParent.Find("orderstation/Orderinfo/ordernum/Text").GetComponent<Text>();
        AcceptanceCreatTimeText = AcceptanceParent.Find("orderstation/Orderinfo/creattime/Text").GetComponent<Text>();
        AcceptancePatientNameText = AcceptanceParent.Find("orderstation/Orderinfo/patientname/Text").GetComponent<Text>();
        AcceptancePatientPhoneText = AcceptanceParent.Find("orderstation/Orderinfo/patientphone/Text").GetComponent<Text>();
        AcceptancePatientInfoText = AcceptanceParent.Find("orderstation/Orderinfo/patientinfo/Text").GetComponent<Text>();
        AcceptanceChatBtn = AcceptanceParent.Find("Confirmation box/chatbg/chat").GetComponent<Button>();
        AcceptanceChatBtn.onClick.AddListener(()=> 
        {
            Facade.uIManager.PushPanel(UIPanelType.DialoguePanel);
            Facade.OpenChatPanel(TargetYunXinID, TargetYunXinName);
        });

        CancelOrderBtn = AcceptanceParent.Find("Confirmation box/Cancellation of order").GetComponent<Button>();
        // Cancel first opens a confirm panel; only that panel's confirm callback starts the
        // refund.
        CancelOrderBtn.onClick.AddListener(
            ()=> _uIManager.PushPanel(UIPanelType.ConfirmPanel, null, null, ()=>
            {
                Debug.Log(orderinfo.PayType);
                // Pay type "1" uses the wxpay refund endpoint and "2" the alipay one; any other
                // value does nothing.
                if (orderInfo.PayType =="1")
                {
                    OnCancelOrder(WXrefundURL);
                }
                else if(orderInfo.PayType == "2")
                {
                    OnCancelOrder(ALIrefundURL);
                }
            }, "是否取消订单"));
        // OnEnter removes and re-adds this same handler, so only one is attached while the panel
        // is shown.
        BackBtn.onClick.AddListener(BtnListen);
    }

    private void OnDestroy()
    {
        MapManager.MapInfoCallback -= GetMapInfo;
    }

    //连接云信聊天框
    private void OpenChatBox()
    {
        // Until the lookup succeeds this order has no carer to chat with, not the last order's.
        TargetYunXinID = TargetYunXinName = null;
        nursingNameText.text = string.Empty;
        WWWForm form = new WWWForm();
        form.AddField("type", "user");
        form.AddField("typeid", Facade.playManager.typeID);
        form.AddField("oid", orderInfo.Oid);
        Facade.OnNetworkAccess(NursingInfoUrl, form, (str) =>
        {
            Debug.Log(str);
            JsonData tempdata = JsonMapper.ToObject(str);
            if (str.Contains("success"))
            {
                TargetYunXinID = tempdata["data"]["accid"].ToString();
                TargetYunXinName = tempdata["data"]["aname"].ToString();
                nursingNameText.text = TargetYunXinName;
            }
        }, false);
    }
    /// <summary>
    /// Hides both layouts, then shows and fills only the one matching IsOrderReceipt.
    /// </summary>
    private void InitOrderInfo()
    {
        orderinfo = orderInfo;
        // Kept off until TimeContrast's reply shows that the service has ended.
        ConfirmedOrderBtn.interactable = false;
        AcceptanceParent.gameObject.SetActive(false);
        AcceptedParent.gameObject.SetActive(false);
        if (orderinfo.IsOrderReceipt)//True 已经被接受
        {
            // A finished, uncancelled order hides the confirmation box; any other shows it.
            Confirmationbox.SetActive(!(IsOrderOver()&&!orderInfo.IsOrderCancel));
            //进行时间对比
            TimeContrast();
            AcceptedParent.gameObject.SetActive(true);
            Facade.onlineMaps.gameObject.SetActive(true);
            // The map only opens while the order is still running.
            MapBtn.interactable = IsOrderOver() ? false : true;
            mapPanel.InvokeGPSMap(orderinfo);
            NursingTimeText.text = orderinfo.ServiceTime;
            PlaceOrderTimeText.text = orderinfo.OrderStartTime;
            OrderNumText.text = orderinfo.OrderNumber;
            CreatTimeText.text = orderinfo.OrderStartTime;
            PatientNameText.text = orderinfo.PatientName;
            PatientPhoneText.text = orderinfo.PatientPhone;
            PatientInfoText.text = orderinfo.PatientName + "\n" + orderinfo.PatientSex + "\n" + orderinfo.PatientAge;
            nursingForwardTitle.text = IsOrderOver()?"订单已经结束":"护理员正在前往中";
        }
        else
        {
            AcceptanceParent.gameObject.SetActive(true);
            AcceptanceNursingTimeText.text = orderinfo.ServiceTime;
            AcceptancePlaceOrderTimeText.text = orderinfo.OrderStartTime;
            AcceptanceOrderNumText.text = orderinfo.OrderNumber;
            AcceptanceCreatTimeText.text = orderinfo.OrderStartTime;
            AcceptancePatientNameText.text = orderinfo.PatientName;
            AcceptancePatientPhoneText.text = orderinfo.PatientPhone;
            AcceptancePatientInfoText.text = orderinfo.PatientName + "\n" + orderinfo.PatientSex + "\n" + orderinfo.PatientAge;
        }
    }
    /// <summary>
    /// Uses the server's clock, not the device's. Confirm is enabled only when server time is later
    /// than ServiceStopTime; equal or earlier leaves it off.
    /// </summary>
    private void TimeContrast()
    {
        WWWForm form = new WWWForm();
        form.AddField("type", "user");
        form.AddField("typeid", _facade.playManager.typeID);
        Facade.OnNetworkAccess(CurrTimeUrl, form, (str) =>
        {
            var result = getTime(str);
            var serviceStopTime = DateTime.Parse(orderinfo.ServiceStopTime);
            ConfirmedOrderBtn.interactable = DateTime.Compare(result, serviceStopTime) > 0 ? true : false;
        }, false);
    }
    public bool IsOrderOver()
    {
        return orderinfo.IsOrderOver ? true : false;
    }

    /// <summary>
    /// Posts to the refund endpoint given, and calls the cancel endpoint only after a refund reply
    /// containing "成功" (success).
    /// </summary>
    private void OnCancelOrder(string url)
    {
        WWWForm form = new WWWForm();
        form.AddField("oid", orderinfo.Oid);
        form.AddField("type", "user");
        form.AddField("typeid", _facade.playManager.typeID);

        Facade.OnNetworkAccess(url, form, (str) =>
        {
            Debug.Log(str);
            if (str.Contains("成功"))
            {
                // Reuses the same form (oid, type, typeid) for the cancel. The refund-success
                // message appears once cancel replies, whatever it says.
                Facade.OnNetworkAccess(orderCancel, form, (callback) =>
                {
                    Debug.Log(callback);
                    Facade.ShowMessage("退款成功");
                });
            }
            else if (str.Contains("失败"))
            {
                Facade.ShowMessage("退款失败");
            }
        });
    }
    /// <summary>
    /// Reads the string as whole seconds since the Unix epoch. Appending seven zeros multiplies by
    /// ten million, the 100 ns ticks in a second, so "90" becomes 900000000 ticks, or 90 s. The
    /// epoch is moved to local time first, so the result is local. Non-digit input makes long.Parse
    /// throw.
    /// </summary>
    public static DateTime getTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long toNow = long.Parse(timeStamp + "0000000");
        TimeSpan toBeijing = new TimeSpan(toNow);
        return dtStart.Add(toBeijing);
    }
    #endregion
    /// <summary>
    /// Stops the map's repeating GPS call and GPS itself before going back to the order list.
    /// </summary>
    private void BtnListen()
    {
        mapPanel.CancelGpsInvoke();
        Facade.StopGPS();
        _uIManager.PushPanel(UIPanelType.OrderPanel);
    }

    /// <summary>
    /// Receives distance text, hours and minutes from MapManager. Values above zero are shown red
    /// and larger. For example, 0 hours and 15 minutes shows both numbers with only 15 highlighted.
    /// Both at zero or below show an "arriving now" message instead.
    /// </summary>
    private void GetMapInfo(string dic, int hour, int Minute)
    {
        nursingdicText.text = "还有" + "<color=#FF6C60><size=43>" + dic + "</size></color>" + "到达";
        if (hour > 0 && Minute > 0)
        {
            nursingdictimeText.text = "预计还需" + "<color=#FF6C60><size=43>" + hour + "</size></color>" + "小时" + "<color=#FF6C60><size=43>" + Minute + "</size></color>" + "分钟";
        }
        else if (hour <= 0 && Minute > 0)
        {
            nursingdictimeText.text = "预计还需" + "<size=43>" + hour + "</size>" + "小时" + "<color=#FF6C60><size=43>" + Minute + "</size></color>" + "分钟";
        }
        else if(hour > 0 && Minute <= 0)
        {
            nursingdictimeText.text = "预计还需" + "<color=#FF6C60><size=43>" + hour + "</size></color>" + "小时" + Minute.ToString() +"分钟";
        }
        else if (hour <= 0 && Minute <= 0)
        {
            nursingdictimeText.text = "马上到达目的地";
        }     
    }
    #region PanelState
    public override void OnEnter()
    {
        base.OnEnter();
        // Clears and re-adds the handler, so exactly one back handler is attached however many
        // entries came before.
        BackBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.AddListener(BtnListen);
        // Fills the layout first, then starts the chat-target lookup for this order.
        InitOrderInfo();
        OpenChatBox();

        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        // Hides the panel by alpha and raycasts instead of moving it, unlike the evaluation
        // panel's slide.
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        // Removes the back handler; OnEnter adds it again, so a later entry's back button works.
        BackBtn.onClick.RemoveAllListeners();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
    #endregion
}
