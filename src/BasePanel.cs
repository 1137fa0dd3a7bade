/*
 * OrderInfo is a plain holder for one order's display fields, filled by a single call to its
 * constructor. BasePanel is the MonoBehaviour that every UI panel derives from. It keeps the
 * context a panel needs: the facade, the UI manager, a raw JSON string, an OrderInfo, and the text
 * and actions for a confirm dialog. Its setters only store these values, and its four lifecycle
 * hooks are empty. Reading the data and reacting on enter, pause, resume or exit is left to
 * subclasses that override them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;

public class OrderInfo
{
    /// <summary>
    /// All 25 parameters are optional, so new OrderInfo() gives null strings and false flags.
    /// Positional callers must follow this order, which differs from the property order: icon comes
    /// first, oid is 20th right after servicetime, and gname and applicablepeople are last.
    /// GameFacade.InitOrderInfo calls it this way and passes null for the icon.
    /// </summary>
    public OrderInfo(string icon = null, string ordernum = null, string patientname = null, string orderstarttime = null
        , string orderendtime = null, string ordermoney = null, bool isorderover = false, bool isorderreceipt = false
        , bool isordercancel = false, bool isorderdispatch = false, bool isorderpay = false, bool isorderconfirm = false
        , bool isorderevaluation = false, string orderresiduedegree = null, string patientphone = null, string patientage = null, string patientsex = null, string attendant = null, string servicetime = null, string oid = null
        , string paytype = null, bool isnursingplan = false, string servicestoptime = null, string gname = null, string applicablepeople = null)
    {
        OrderIconRawimgURL = icon;
        OrderNumber = ordernum;
        PatientName = patientname;
        OrderStartTime = orderstarttime;
        OrderEndTime = orderendtime;
        OrderMoney = ordermoney;
        IsOrderOver = isorderover;
        IsOrderReceipt = isorderreceipt;
        IsOrderCancel = isordercancel;
        IsOrderDispatch = isorderdispatch;
        IsOrderPay = isorderpay;
        IsOrderConfirm = isorderconfirm;
        IsOrderEvaluation = isorderevaluation;
        OrderResiduedegree = orderresiduedegree;
        PatientPhone = patientphone;
        PatientAge = patientage;
        PatientSex = patientsex;
        Attendant = attendant;
        ServiceTime = servicetime;
        Oid = oid;
        PayType = paytype;
        IsNursingPlan = isnursingplan;
        ServiceStopTime = servicestoptime;
        Gname = gname;
        Applicablepeople = applicablepeople;
    }

    /// <summary>
    /// GameFacade.InitOrderInfo fills this from the record's oid key and leaves it null when that
    /// key is absent.
    /// </summary>
    public string Oid { get; set; }

    /// <summary>
    ///图标
    /// </summary>
    public string OrderIconRawimgURL { get; set; }
    /// <summary>
    /// 订单编号
    /// </summary>
    public string OrderNumber { get; set; }
    /// <summary>
    /// 商品名称
    /// </summary>
    public string Gname { get; set; }
    /// <summary>
    /// 适用人群
    /// </summary>
    public string Applicablepeople { get; set; }
    /// <summary>
    /// 病人姓名
    /// </summary>
    public string PatientName { get; set; }
    /// <summary>
    /// 病人手机号
    /// </summary>
    public string PatientPhone { get; set; }
    /// <summary>
    /// 病人年龄
    /// </summary>
    public string PatientAge { get; set; }
    /// <summary>
    /// 病人性别
    /// </summary>
    public string PatientSex { get; set; }
    /// <summary>
    /// 订单生成时间
    /// </summary>
    public string OrderStartTime { get; set; }
    /// <summary>
    /// 订单结束时间
    /// </summary>
    public string OrderEndTime { get; set; }
    /// <summary>
    /// 服务时间
    /// </summary>
    public string ServiceTime { get; set; }
    /// <summary>
    /// 服务停止时间
    /// </summary>
    public string ServiceStopTime { get; set; }

    /// <summary>
    /// 订单价格
    /// </summary>
    public string OrderMoney { get; set; }
    /// <summary>
    /// 是否完成订单
    /// </summary>
    public bool IsOrderOver { get; set; }

    /// <summary>
    /// 是否收货
    /// </summary>
    public bool IsOrderReceipt { get; set; }
    /// <summary>
    /// 是否取消订单
    /// </summary>
    public bool IsOrderCancel { get; set; }
    /// <summary>
    /// 是否派单
    /// </summary>
    public bool IsOrderDispatch { get; set; }
    /// <summary>
    /// 是否已经支付
    /// </summary>
    public bool IsOrderPay { get; set; }
    /// <summary>
    /// 是否已经确认
    /// </summary>
    public bool IsOrderConfirm { get; set; }
    /// <summary>
    /// 是否已经评价
    /// </summary>
    public bool IsOrderEvaluation { get; set; }
    /// <summary>
    /// 剩余天数
    /// </summary>
    public string OrderResiduedegree { get; set; }

    /// <summary>
    /// 陪护姓名
    /// </summary>
    public string Attendant { get; set; }

    /// <summary>
    /// 交易方式
    /// </summary>
    public string PayType { get; set; }

    /// <summary>
    /// 是否为长期护理
    /// </summary>
    public bool IsNursingPlan { get; set; }
}

/// <summary>
/// 面板的基类 所有的面板都继承这个类
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// 主外观类的引用
    /// </summary>
    protected GameFacade _facade;
    /// <summary>
    /// Written only through the setter-only uIManager property, so subclasses read this field
    /// directly.
    /// </summary>
    protected UIManager _uIManager;

    /// <summary>
    /// JSON数据备份
    /// </summary>
    protected string jsondata;
    /// <summary>
    /// OrderInfo is a class, so SetOrderInfo stores the caller's reference, and later changes to
    /// that object show up here.
    /// </summary>
    protected OrderInfo orderInfo;



    /// <summary>
    /// 提示信息、弹框相关
    /// </summary>
    protected string ConfirmPanelTips;
    /// <summary>
    /// Runs for the confirm choice and is set together with the tips text by SetConfirmPanelInfo.
    /// </summary>
    protected UnityAction ConfirmPanel_action;
    /// <summary>
    /// May be null, because SetConfirmPanelInfo defaults its cancel argument to null.
    /// </summary>
    protected UnityAction ConfirmCancelPanel_action;

    /// <summary>
    /// UI主外观类
    /// </summary>
    public GameFacade Facade
    {
        get
        {
            return _facade;
        }

        set
        {
            _facade = value;
        }
    }
    /// <summary>
    /// Has no getter, so other code can assign panel.uIManager, but reading it does not compile.
    /// </summary>
    public UIManager uIManager
    {
        set
        {
            _uIManager = value;
        }
    }

    /// <summary>
    /// This assignment is the only place jsondata is set here, so an override that skips the base
    /// call leaves it unchanged.
    /// </summary>
    public virtual void SetJsonData(string jsondata)
    {
        this.jsondata = jsondata;
    }

    public virtual void SetOrderInfo(OrderInfo orderInfo)
    {
        this.orderInfo = orderInfo;
    }

    /// <summary>
    /// Each call overwrites all three fields. Calling with only tips and a confirm action resets
    /// the cancel action to null, even if an earlier call set one.
    /// </summary>
    public virtual void SetConfirmPanelInfo(string tips, UnityAction unityAction ,UnityAction CancelAction = null)
    {
        ConfirmPanelTips = tips;
        ConfirmPanel_action = unityAction;
        ConfirmCancelPanel_action = CancelAction;
    }

    /// <summary>
    /// 面板进入时执行  提供给子类重写的方法
    /// </summary>
    public virtual void OnEnter()
    {

    }

    /// <summary>
    /// 面板暂停时执行
    /// </summary>
    public virtual void OnPause()
    {

    }

    /// <summary>
    /// 面板继续时执行
    /// </summary>
    public virtual void OnResume()
    {

    }

    /// <summary>
    /// 面板退出时执行
    /// </summary>
    public virtual void OnExit()
    {

    }

}
