/*
 * Runs the payment step for the order whose id is Facade.homeManager.oid. The user picks WeChat or
 * Alipay with two toggles, the pay button hands the order to PayController, and a result panel
 * slides in after a successful payment. While the panel is entered or resumed, Update counts down
 * from 900 seconds; reaching the end, or pressing back, posts a cancel request and pops the panel.
 * Pausing or exiting stops the countdown and resets it to 900.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PayPanel : BasePanel
{
    CanvasGroup group;
    internal Text Timeminute, Timeseconds, PayPrice;
    /// <summary>
    /// The current payment choice. It stays Default until a toggle turns on, and the pay button
    /// refuses to go on while it is Default.
    /// </summary>
    payType pay;
    internal Toggle wechatToggle, aliToggle;

    internal Transform PayResultPanel;
    internal Button orderinfoBtn, homeBtn;
    bool IsCountdown;
    internal Button backBtn, PayBtn;
    internal Text PaybtnText;
    private const string head = "Img_Bg/";
    private const string CancelOrderUrl = "order/order_cancel";
    private const string OrderFindUrl = "order/order_find";
    /// <summary>
    /// Seconds left on the countdown (900 is 15 minutes). It is set back to 900 on timeout, pause
    /// and exit.
    /// </summary>
    float currTime = 900;
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        Timeminute = transform.Find(head + "payScroll View/Viewport/Content/CountDown/Timeminute/Text").GetComponent<Text>();
        Timeseconds = transform.Find(head + "payScroll View/Viewport/Content/CountDown/Timeseconds/Text").GetComponent<Text>();
        PayPrice = transform.Find(head + "payScroll View/Viewport/Content/CountDown/serviceType").GetComponent<Text>();
        wechatToggle=transform.Find(head + "payScroll View/Viewport/Content/PayType/wechat/Toggle").GetComponent<Toggle>();
        aliToggle=transform.Find(head + "payScroll View/Viewport/Content/PayType/ali/Toggle").GetComponent<Toggle>();
        // Each toggle sets pay when it turns on and resets it to Default when it turns off, so pay
        // follows whichever toggle event came last.
        wechatToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if(isOn) pay = payType.WechatPay;
            else pay = payType.Default;
        });
        aliToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) pay = payType.AliPay;
            else pay = payType.Default;
        });
        PayBtn = transform.Find(head + "Btnbg/payBtn").GetComponent<Button>();
        PaybtnText = PayBtn.GetComponentInChildren<Text>();
        // Branches on pay. Both payment calls send the order id from Facade.homeManager and report
        // back to the matching callback below.
        PayBtn.onClick.AddListener(() => {
            switch (pay)
            {
                case payType.Default:
                    Facade.ShowMessage("请选择支付方式");
                    break;
                case payType.WechatPay:
                    PayController.instance.WeChatPay("null", Facade.homeManager.oid, WechatPayCallback);
                    break;
                case payType.AliPay:
                    PayController.instance.AliPayClick("null", Facade.homeManager.oid, AliPayCallback);
                    break;
                default:
                    break;
            }
        });
        backBtn = transform.Find(head + "Title/Bg/Return").GetComponent<Button>();
        // Leaving by the back button cancels the unpaid order before the panel is popped.
        backBtn.onClick.AddListener(() => {
            CancelOrder();
        });
        PayResultPanel = transform.Find(head + "PayResultPanel");
        orderinfoBtn = PayResultPanel.Find("orderinfoBtn").GetComponent<Button>();
        homeBtn = PayResultPanel.Find("homeBtn").GetComponent<Button>();
        orderinfoBtn.onClick.AddListener(() =>
        {
            FindOrderInfo();
        });
        homeBtn.onClick.AddListener(() =>
        {
            _uIManager.PushPanel(UIPanelType.HomePanel, null, null, null);
            PayResultPanel.transform.DOLocalMoveX(1125, 0.2f);
        });
    }
    /// <summary>
    /// Counts down by frame time and redraws the two digit fields. Each value is split into its
    /// tens and units digits with spaces between them, and a leading 0 is added below 10. For
    /// example, 754.3 seconds shows minutes 12 as "1    2" and seconds 34 as "3    4", while 425
    /// seconds shows minutes 7 as "0    7". On the first frame after currTime falls below 1, the
    /// countdown stops, resets and cancels the order.
    /// </summary>
    private void Update()
    {
        if (IsCountdown)
        {
            if (currTime >= 1)
            {
                currTime -= Time.deltaTime;
                string minute = (int)(currTime / 60) + string.Empty;
                if (int.Parse(minute) < 10)
                {
                    Timeminute.text = "0    " + minute.Substring(minute.Length - 1, 1);
                }
                else
                {
                    Timeminute.text = minute.Substring(0, 1) + "    " + minute.Substring(minute.Length - 1, 1);
                }
                string seconds = (int)(currTime % 60) + string.Empty;
                if (int.Parse(seconds) < 10)
                {
                    Timeseconds.text = "0    " + seconds.Substring(seconds.Length - 1, 1);
                }
                else
                {
                    Timeseconds.text = seconds.Substring(0, 1) + "    " + seconds.Substring(seconds.Length - 1, 1);
                }
            }
            else
            {
                IsCountdown = false;
                currTime = 900;
                CancelOrder();      //超时取消订单，返回上一个面板
            }
        }
    }

    /// <summary>
    /// Posts the order id, type "user" and the typeid from Facade.playManager to the order-find
    /// endpoint. It then hides the loading indicator, slides the result panel back out to x 1125,
    /// and pushes OrderInfoPanel with the reply's "data" object as the order.
    /// </summary>
    private void FindOrderInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("oid", Facade.homeManager.oid);
        Debug.Log(Facade.homeManager.oid);
        form.AddField("type","user");
        form.AddField("typeid", Facade.playManager.typeID);
        Debug.Log(Facade.playManager.typeID);
        Facade.OnNetworkAccess(OrderFindUrl, form, (str) =>
        {
            Debug.Log("支付订单详情" + str);
            JsonData Jd = JsonMapper.ToObject(str);
            Facade.HideLoading();
            PayResultPanel.transform.DOLocalMoveX(1125, 0.2f);
            _uIManager.PushPanel(UIPanelType.OrderInfoPanel, null, Facade.InitOrderInfo(Jd["data"]), null);
        },true);
    }

    /// <summary>
    /// Posts the same three fields to the cancel endpoint. The reply body is not read: any reply
    /// shows the unpaid notice and pops this panel. Both the back button and the countdown timeout
    /// call this.
    /// </summary>
    private void CancelOrder()
    {
        WWWForm form = new WWWForm();
        form.AddField("oid", Facade.homeManager.oid);
        form.AddField("type", "user");
        form.AddField("typeid", Facade.playManager.typeID);
        Facade.OnNetworkAccess(CancelOrderUrl, form, (str) =>
        {
            Facade.ShowMessage("订单未支付");
            _uIManager.PopPanel();
        }, true);
    }
    private void WechatPayCallback(PayResultState payResult)
    {
        switch (payResult)
        {
            case PayResultState.Succeed:
                // A paid order is no longer timed, so the countdown cannot cancel it.
                IsCountdown = false;
                Facade.ShowMessage("支付成功");
                PayResultPanel.transform.DOLocalMoveX(0, 0.2f);
                break;
            // Fail and Cancel only show a notice and leave the countdown running, so the user can
            // try again before it runs out.
            case PayResultState.Fail:
                Facade.ShowMessage("支付失败");
                break;
            case PayResultState.Cancel:
                Facade.ShowMessage("支付取消");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// A callback string that contains "10000" takes the same success path as WeChat. Any other
    /// string counts as a failure and leaves the countdown running.
    /// </summary>
    private void AliPayCallback(string callback)
    {
        if (callback.Contains("10000"))
        {
            IsCountdown = false;
            Facade.ShowMessage("支付成功");
            PayResultPanel.transform.DOLocalMoveX(0, 0.2f);
        }
        else
        {
            Facade.ShowMessage("支付失败");
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        group.alpha = 1;
        group.blocksRaycasts = true;
        // The price line and button text are refreshed from Facade.homeManager on every entry, so
        // they show the current order.
        PayPrice.text = Facade.homeManager.gname + "                             ¥" + Facade.homeManager.money;
        PaybtnText.text = "确认支付：¥" + Facade.homeManager.money;
        IsCountdown = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        group.alpha = 0;
        group.blocksRaycasts = false;
        IsCountdown = false;
        currTime = 900;
    }

    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;
        // Restarts the timer without touching currTime. Because OnPause has already reset it to
        // 900, the full countdown runs again.
        IsCountdown = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0;
        group.blocksRaycasts = false;
        IsCountdown = false;
        currTime = 900;
    }
}
