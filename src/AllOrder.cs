/*
 * Shows one order as a list row and opens its detail or evaluation panel. Awake finds the child
 * widgets by name and wires two buttons: the row itself opens OrderInfoPanel and the orderconfirm
 * button opens OrderEvaluationPanel, each given the stored orderInfo. GetOrderInfo must run after
 * Awake. It stores the record, fills the texts, and picks one of four status labels. That choice
 * also decides whether the confirm button shows and where the price text sits.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AllOrder : MonoBehaviour {

    //订单图标
    internal RawImage IconRawimg;

    //订单金额
    internal Text OrderMoneyText;

    //订单商品名称
    internal Text OrderGnameText;

    //是否确认订单
    internal Button IsOrderConfirmBtn;

    //开启订单界面
    internal Button OpenOrderInfoBtn;

    //订单状态
    internal Text orderStateText;

    //订单适用人群
    internal Text applicablepeopleText;

    //订单ID
    internal int Oid;

    private GameFacade facade;
    private OrderInfo orderInfo;

    private Vector3 OrderMoneyInitPos;

    protected void Awake()
    {
        facade = GameFacade.Instance;

        OpenOrderInfoBtn = GetComponent<Button>();
        orderStateText = transform.Find("orderState").GetComponent<Text>();
        IconRawimg = transform.Find("Icon").GetComponent<RawImage>();
        OrderMoneyText = transform.Find("ordermoney").GetComponent<Text>();
        IsOrderConfirmBtn = transform.Find("orderconfirm").GetComponent<Button>();
        OrderGnameText = transform.Find("ordername").GetComponent<Text>();
        applicablepeopleText = transform.Find("orderdes").GetComponent<Text>();

        // Recorded before any state moves the price text, so the 待确认 branch can put it back on a
        // reused row.
        OrderMoneyInitPos = OrderMoneyText.transform.localPosition;
        //订单信息界面
        OpenOrderInfoBtn.onClick.AddListener(() =>
        {
            // The lambda reads the field at click time, so it passes whatever record the last
            // GetOrderInfo stored, or null before that.
            facade.uIManager.PushPanel(UIPanelType.OrderInfoPanel, null, orderInfo);
        });

        //订单评价
        IsOrderConfirmBtn.onClick.AddListener(() =>
        {
            facade.uIManager.PushPanel(UIPanelType.OrderEvaluationPanel, null, orderInfo);
        });
    }

    //获得订单数据
    public void GetOrderInfo(OrderInfo orderInfo)
    {
        this.orderInfo = orderInfo;
        
        OrderGnameText.text = orderInfo.Gname;

        // Long descriptions are cut to 85 characters plus "...", so a 100-character text shows its
        // first 85 then the dots.
        if (orderInfo.Applicablepeople.Length > 85)
        {
            applicablepeopleText.text = orderInfo.Applicablepeople.Substring(0, 85) + "...";
        }
        else
        {
            applicablepeopleText.text = orderInfo.Applicablepeople;
        }

        OrderMoneyText.text = "价格：" + orderInfo.OrderMoney + "¥";

        //订单已完成
        if (IsOrderOver() && orderInfo.IsOrderConfirm && !orderInfo.IsOrderCancel)
        {
            // Zero duration makes the tween snap the price onto the confirm button's row instead
            // of animating it.
            OrderMoneyText.transform.DOLocalMoveY(IsOrderConfirmBtn.transform.localPosition.y, 0);
            OrderConfirmState();

            orderStateText.text = "已完成";
        }
        //等待商家确认
        else if (!orderInfo.IsOrderConfirm && !orderInfo.IsOrderCancel && IsOrderOver())
        {
            OrderMoneyText.transform.DOLocalMoveY(OrderMoneyInitPos.y, 0);
            OrderStayConfirmState();

            orderStateText.text = "待确认";
        }
        //已下单未开始
        else if (orderInfo.IsOrderPay && !IsOrderOver() && !orderInfo.IsNursingPlan && !orderInfo.IsOrderCancel)
        {
            OrderMoneyText.transform.DOLocalMoveY(IsOrderConfirmBtn.transform.localPosition.y, 0);
            OrderConfirmState();

            orderStateText.text = "待护理";
        }
        //订单护理中
        else if (orderInfo.IsOrderPay && orderInfo.IsNursingPlan  && !orderInfo.IsOrderCancel && !IsOrderOver())
        {
            OrderMoneyText.transform.DOLocalMoveY(IsOrderConfirmBtn.transform.localPosition.y, 0);
            OrderConfirmState();

            orderStateText.text = "护理中";
        }
    }

    //判断订单是否已完成
    public bool IsOrderOver()
    {
        // Reads the stored record, so GetOrderInfo must have run first.
        return (orderInfo.IsOrderOver )? true : false;
    }

    //不显示确认已做完界面
    void OrderConfirmState()
    {
        IsOrderConfirmBtn.gameObject.SetActive(false);
    }

    //订单待确认
    void OrderStayConfirmState()
    {
        IsOrderConfirmBtn.gameObject.SetActive(true);
    }

    //订单待评价
    void OrderStayEvaluationState()
    {
        IsOrderConfirmBtn.gameObject.SetActive(false);
    }

    string TransformationDateTime(string str)
    {
        // Drops the time part and formats the date as year-month-day; DateTime.Parse throws
        // FormatException on text it cannot read.
        return System.DateTime.Parse(str).ToString("yyyy-MM-dd");
    }
}
