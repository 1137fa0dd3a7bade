using LitJson;
using NIM;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 游戏外观,负责所有模块的初始化以及调度
/// 对外向其他模块提供外观接口
/// </summary>
public class GameFacade : MonoBehaviour
{
    /// <summary>
    /// Map view assigned in the scene. StopGPS checks it for null because it may be left
    /// unassigned.
    /// </summary>
    public OnlineMaps onlineMaps;
    //供导航时使用当用到GPS导航地图上时在这添加
    public Texture2D MapsNursingImg;
    public Texture2D HomeImg;
    public GameObject mapMask;

    #region 引用  本项目格式:管理器类型+Manager
    internal UIManager uIManager;
    internal NetManager netManager;
    internal PlayManager playManager;
    //订单
    internal OrderManager orderManager;
    //首页
    internal HomeManager homeManager;
    internal YunXinManager xinManager;

    internal MapManager mapManager;
    #endregion


    #region 引用添加接口让网络管理器使用
    /// <summary>
    /// Set in Start to the scene object. Reading Instance before Start runs finds that same scene
    /// object, whose managers its Start then creates.
    /// </summary>
    private static GameFacade _instance;
    public static GameFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameFacade>();
            }
            return _instance;
        }
    }
    #endregion

    #region  Manager信息成员
    internal string DateTime { get; set; }
    /// <summary>
    /// These fields hold the record InitOrderInfo is parsing. Each call clears them first, so a
    /// null value reads as null or false, not as the previous record's value.
    /// </summary>
    private string oid;
    /// <summary>
    /// 病人姓名
    /// </summary>
    private string Patientname;

    /// <summary>
    /// 订单编号
    /// </summary>
    private string OrderNum;
    /// <summary>
    /// 商品名称
    /// </summary>
    private string gname;
    /// <summary>
    /// 适用人群
    /// </summary>
    private string applicablepeople;
    /// <summary>
    /// 订单生成时间
    /// </summary>
    private string OrderStartTime;

    /// <summary>
    /// 订单结束时间
    /// </summary>
    private string orderEndtime;
    /// <summary>
    /// 订单价格
    /// </summary>
    private string ordermoney;

    /// <summary>
    /// 是否完成订单
    /// </summary>
    private bool isorderover;

    /// <summary>
    /// 是否收货
    /// </summary>
    private bool isorderreceipt;
    /// <summary>
    /// 是否取消订单
    /// </summary>
    private bool isordercancel;
    /// <summary>
    /// 是否派单
    /// </summary>
    private bool isorderdispatch;
    /// <summary>
    /// 是否已经支付
    /// </summary>
    private bool isorderpay;
    /// <summary>
    /// 是否已经确认
    /// </summary>
    private bool isorderconfirm;
    /// <summary>
    /// 是否已经评价
    /// </summary>
    private bool isorderevaluation;
    /// <summary>
    /// 剩余天数
    /// </summary>
    private string orderresiduedegree;

    /// <summary>
    /// 病人手机号
    /// </summary>
    private string PatientPhone;

    /// <summary>
    /// 病人性别
    /// </summary>
    private string PatientSex;
    /// <summary>
    /// 陪护姓名
    /// </summary>
    private string Attendant;
    /// <summary>
    /// 病人年龄
    /// </summary>
    private string PatientAge;
    /// <summary>
    /// 服务时间
    /// </summary>
    private string ServiceTime;
    /// <summary>
    /// 服务停止时间
    /// </summary>
    private string ServiceStopTime;

    /// <summary>
    /// 交易方式
    /// </summary>
    private string PayType;

    /// <summary>
    /// 是否为长期护理
    /// </summary>
    private bool IsNursingPlan;

    #endregion

    /// <summary>
    /// 用于 跳转到私聊界面的回调函数
    /// </summary>
    public static Action<string, string> OpenChatPanelCallback;


    /// <summary>
    /// 初始化各个模块
    /// </summary>
    void Start()
    {
        // Must be set before InitManager, because managers constructed next may reach the facade
        // through Instance.
        _instance = this;

        InitManager();
    }

    /// <summary>
    /// 定义各个变量（管理器）
    /// </summary>
    void InitManager()
    {
        // All managers are constructed before any OnInit runs, so each OnInit can reference the
        // others. xinManager is not created here; it is created later by InitYunXin.
        uIManager = new UIManager(this);
        netManager = new NetManager(this);
        playManager = new PlayManager(this);
        orderManager = new OrderManager(this);
        homeManager = new HomeManager(this);
        mapManager = new MapManager(this);


        // Order manager initialises first and map manager last. The same set is updated and
        // destroyed in a different order.
        orderManager.OnInit();
        netManager.OnInit();
        uIManager.OnInit();
        playManager.OnInit();
        homeManager.OnInit();
        mapManager.OnInit();

    }

    /// <summary>
    /// 更新各个模块
    /// </summary>
    void Update()
    {
        UpdateManager();
    }

    /// <summary>
    /// Runs every frame. It assumes InitManager has finished, because a null manager here would
    /// throw each frame.
    /// </summary>
    void UpdateManager()
    {
        uIManager.Update();
        netManager.Update();
        playManager.Update();
        orderManager.Update();
        homeManager.Update();
        mapManager.Update();
    }

    /// <summary>
    /// 销毁各个模块
    /// </summary>
    void DestroyManager()
    {
        uIManager.OnDestroy();
        netManager.OnDestroy();
        playManager.OnDestroy();
        orderManager.OnDestroy();
        homeManager.OnDestroy();
        mapManager.OnDestroy();
    }

    /// <summary>
    /// Not called from Update in this class, so the Escape key only pops a panel if something else
    /// calls this.
    /// </summary>
    void AndroidBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            uIManager.PopPanel();
        }
    }

    #region 导航界面的状态栏状态
    /// <summary>
    /// 隐藏状态栏
    /// </summary>
    public void HideBar()
    {
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        Debug.Log(ApplicationChrome.statusBarState);
    }

    /// <summary>
    /// 开启状态栏
    /// </summary>
    public void ShowBar()
    {
        ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
        Debug.Log(ApplicationChrome.statusBarState);
    }
    #endregion

    /// <summary>
    /// 网络访问的对外接口
    /// </summary>
    public void OnNetworkAccess(string url, WWWForm wWWForm, UnityAction<string> callback = null, bool isShowloading = true)
    {
        // Only the spinner is tied to this flag. Hiding it is left to whoever handles the
        // callback, since NetManager never hides it; with no callback the reply hides it.
        if (isShowloading)
        {
            ShowLoadingPanel();
            if (callback == null) callback = str => HideLoading();
        }
        netManager.NetworkAccess(url, wWWForm, callback);
    }

    /// <summary>
    /// 获取图片的网络访问
    /// </summary>
    public void NetWorkAccessTexture(string url, UnityAction<Texture> callback, bool isShowloading = false)
    {
        if (isShowloading)
        {
            ShowLoadingPanel();
        }
        netManager.NetWorkAccessTexture(url, callback);
    }

    /// <summary>
    /// 显示加载转圈
    /// </summary>
    public void ShowLoadingPanel()
    {
        uIManager.ShowLoading();
    }
    /// <summary>
    /// 隐藏加载转圈
    /// </summary>
    public void HideLoading()
    {
        uIManager.HideLoading();
    }

    /// <summary>
    /// 提示网络当前状态的接口
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    internal bool ISReturnValue(string json)
    {
        // Expects a JSON object with a "status" string. Any status containing "error" counts as
        // failure and its "msg" is logged. Input that is not JSON, or that lacks "status", makes
        // LitJson throw.
        var js = JsonMapper.ToObject(json);
        if (js["status"].ToString().Contains("error"))
        {
            Debug.LogError(js["msg"].ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// 游客体验
    /// </summary>
    public void NoLandfall()
    {
        playManager.NoLandfall();
    }

    /// <summary>
    /// 账户登录
    /// </summary>
    /// <param name="wWWForm"></param>
    /// <param name="uphone"></param>
    /// <param name="passwd"></param>
    /// <param name="loginMode"></param>
    public void AccountLogin(WWWForm wWWForm, string uphone, string passwd, LoginMode loginMode)
    {
        playManager.AccountPasswordLogin(wWWForm, uphone, passwd, loginMode);
    }

    /// <summary>
    /// 动态密码–登陆
    /// </summary>
    /// <param name="wWWForm"></param>
    public void PhoneNumberLogin(WWWForm wWWForm, LoginMode loginMode, string uphone)
    {
        playManager.PhoneNumberLogin(wWWForm, loginMode, uphone);
    }

    /// <summary>
    /// 发送手机号验证码
    /// </summary>
    /// <param name="wWWForm"></param>
    /// <param name="VerificationID"></param>
    public void SendPhoneVerificationCode(WWWForm wWWForm, int VerificationID, Action<bool> action = null)
    {
        playManager.SendPhoneVerificationCode(wWWForm, VerificationID,action);
    }

    /// <summary>
    /// 验证码验证
    /// </summary>
    /// <param name="code"></param>
    /// <param name="check">如果验证成功返回 true 反之 false</param>
    public void VerificationCodeVerification(string code, Action<bool> check)
    {
        playManager.VerificationCodeVerification(code, check);
    }

    /// <summary>
    /// 修改用户密码
    /// </summary>
    /// <param name="wWWForm"></param>
    /// <param name="action"></param>
    public void ChangeUserPassword(WWWForm wWWForm, Action<bool> action)
    {
        playManager.UserPasswordModification(wWWForm, action);
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    /// <param name="TotalTime">总时间</param>
    /// <param name="prefix">倒计时前缀</param>
    /// <param name="TimeText">时间显示文本</param>
    /// <param name="Suffix">倒计时后缀</param>
    /// <returns></returns>
    public IEnumerator CountDown(float TotalTime, string prefix = null, Text TimeText = null, string Suffix = null, Action action = null, int minute = 0, int second = 0)
    {
        // Ticks once per second and shows the remaining value after each wait. For example,
        // TotalTime 3 shows 2, 1, 0, -1, then runs the action when the value drops below zero.
        // Without an action the loop still ends once the value goes negative.
        while (TotalTime >= 0)
        {
            yield return new WaitForSeconds(1);
            TotalTime -= 1;
            if (TimeText != null)
            {
                TimeText.text = prefix + TotalTime + Suffix;
            }
            if (TotalTime < 0 && action != null)
            {
                action();
                // Stops coroutines started by the name "CountDown". The break that follows already
                // ends this one.
                StopCoroutine("CountDown");
                break;
            }
        }
    }

    /// <summary>
    /// 注销帐户
    /// </summary>
    public void CancellationAccount()
    {
        playManager.CancellationAccount();
    }

    /// <summary>
    /// 显示小黄条
    /// </summary>
    /// <param name="str"></param>
    public void ShowMessage(string str)
    {
        uIManager.ShowMessage(str);
    }

    #region  Manager业务逻辑

    #region Order订单
    /// <summary>
    /// 查询订单
    /// </summary>
    /// <param name="unityAction"></param>
    public void QueryOrder(OrderType orderType, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        orderManager.QueryAllOrder(orderType, jsoncallback, limit);
    }

    /// <summary>
    /// 查询订单(参数单号模糊查询)
    /// </summary>
    /// <param name="unityAction"></param>
    public void QuerySearchOrder(string like, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        orderManager.QuerySearchOrder(like, jsoncallback, limit);
    }



    /// <summary>
    /// InitOrderInfo 
    /// </summary>
    /// <param name="js"></param>
    /// <returns>OrderInfo</returns>
    public OrderInfo InitOrderInfo(JsonData js)
    {
        oid = Patientname = OrderNum = gname = applicablepeople = OrderStartTime = orderEndtime = ordermoney = orderresiduedegree = PatientPhone = PatientSex = Attendant = PatientAge = ServiceTime = ServiceStopTime = PayType = null;
        IsNursingPlan = isorderover = isorderreceipt = isordercancel = isorderdispatch = isorderpay = isorderconfirm = isorderevaluation = false;
        // Each flag is false only when the value is exactly "0". Any other value, including
        // "false" or an empty string, reads as true.
        if (js["is_nursingplan"] != null)
        {
            IsNursingPlan = string.Equals(js["is_nursingplan"].ToString(), "0") ? false : true;
        }
        if (js["oid"] != null)
        {
            oid = js["oid"].ToString();
        }
        if (js["pname"] != null)
        {
            Patientname = js["pname"].ToString();
        }
        if (js["onumber"] != null)
        {
            OrderNum = js["onumber"].ToString();
        }
        if (js["gname"] != null)
        {
            gname = js["gname"].ToString();
        }
        if (js["people"] != null)
        {
            applicablepeople = js["people"].ToString();
        }
        if (js["creattime"] != null)
        {
            OrderStartTime = js["creattime"].ToString();
        }
        if (js["validtime"] != null)
        {
            orderEndtime = js["validtime"].ToString();
        }
        if (js["order_money"] != null)
        {
            ordermoney = js["order_money"].ToString();
        }
        if (js["is_over"] != null)
        {
            isorderover = string.Equals(js["is_over"].ToString(), "0") ? false : true;
        }
        if (js["is_receipt"] != null)
        {
            isorderreceipt = string.Equals(js["is_receipt"].ToString(), "0") ? false : true;
        }
        if (js["is_cancel"] != null)
        {
            isordercancel = string.Equals(js["is_cancel"].ToString(), "0") ? false : true;
        }
        if (js["is_dispatch"] != null)
        {
            isorderdispatch = string.Equals(js["is_dispatch"].ToString(), "0") ? false : true;
        }
        if (js["is_pay"] != null)
        {
            isorderpay = string.Equals(js["is_pay"].ToString(), "0") ? false : true;
        }
        if (js["is_confirm"] != null)
        {
            isorderconfirm = string.Equals(js["is_confirm"].ToString(), "0") ? false : true;
        }
        if (js["is_evaluation"] != null)
        {
            isorderevaluation = string.Equals(js["is_evaluation"].ToString(), "0") ? false : true;
        }
        if (js["residuedegree"] != null)
        {
            orderresiduedegree = js["residuedegree"].ToString();
        }
        if (js["phone"] != null)
        {
            PatientPhone = js["phone"].ToString();
        }
        if (js["sex"] != null)
        {
            // Only "1" maps to male (男). Every other value, including missing-looking ones like an
            // empty string, becomes female (女).
            PatientSex = string.Equals(js["sex"].ToString(), "1") ? "男" : "女";
        }
        if (js["order_aid"] != null)
        {
            Attendant = js["order_aid"].ToString();
        }
        if (js["age"] != null)
        {
            PatientAge = js["age"].ToString();
        }
        if (js["service_time"] != null)
        {
            ServiceTime = js["service_time"].ToString();
        }
        if (js["service_stoptime"] != null)
        {
            ServiceStopTime = js["service_stoptime"].ToString();
        }
        if (js["pay_type"] != null)
        {
            PayType = js["pay_type"].ToString();
        }
        #region  OrderInfo实例属性信息
        // The icon is always null from this parser. The argument order must match the OrderInfo
        // constructor, because all the values are positional.
        OrderInfo orderInfo = new OrderInfo(
        null, OrderNum, Patientname, OrderStartTime, orderEndtime
        , ordermoney, isorderover, isorderreceipt, isordercancel, isorderdispatch, isorderpay
        , isorderconfirm, isorderevaluation, orderresiduedegree, PatientPhone, PatientAge
        , PatientSex, Attendant, ServiceTime, oid, PayType, IsNursingPlan, ServiceStopTime, gname, applicablepeople);
        #endregion

        return orderInfo;
    }

    #endregion

    #region 云信功能
    /// <summary>
    /// 初始化云信sdk
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="token"></param>
    public void InitYunXin(string accid, string token, Action<string> ReceivedCallback, Action LoadHistoryMsgCallback, Action KickedoutCallback)
    {
        // Each call replaces the previous YunXinManager without quitting it first. Callers that
        // log in again should call QuitYunXin beforehand.
        xinManager = new YunXinManager(accid, token, ReceivedCallback, LoadHistoryMsgCallback, KickedoutCallback);
    }

    /// <summary>
    /// 用于打开聊天界面
    /// </summary>
    /// <param name="yunxinID"></param>
    /// <param name="yunxinName"></param>
    public void OpenChatPanel(string yunxinID, string yunxinName)
    {
        // Throws if no chat panel has registered OpenChatPanelCallback.
        OpenChatPanelCallback(yunxinID, yunxinName);
    }

    /// <summary>
    /// 发送沟通信息到指定对象
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="message"></param>
    public void SendMessageToSomeOne(string accid, string message)
    {
        if (xinManager != null)
        {
            xinManager.SendMessageToSomeOne(accid, message);
        }
    }

    /// <summary>
    /// 发送图片到沟通界面
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="Imgpath"></param>
    public void SendPhotoToSomeOne(string accid, string Imgpath)
    {
        // Unlike the text send, this does not check xinManager, so it throws before InitYunXin has
        // run. The same applies to LoadMessage and QueryMsglogByCustomCondition.
        xinManager.SendPhotoToSomeOne(accid, Imgpath);
    }

    /// <summary>
    /// 查询当前的云信沟通信息
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="limit"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public void LoadMessage(string accid, int limit, UnityAction<string> callback = null, UnityAction<string> Endmsg = null)
    {
        xinManager.LoadMessage(accid, limit, callback, Endmsg);
    }

    /// <param name="accountID"></param>
    /// <param name="limit"></param>
    /// <param name="msgAnchorTimetag"></param>
    /// <param name="unityAction"></param>
    public void QueryMsglogByCustomCondition(string accountID, int limit, long msgAnchorTimetag, UnityAction<string> unityAction = null, UnityAction<string> Endmsg = null)
    {
        xinManager.QueryMsglogByCustomCondition(accountID, limit, msgAnchorTimetag, unityAction, Endmsg);
    }

    /// <summary>
    /// 保存移除聊天界面的名单
    /// </summary>
    /// <param name="contacts"></param>
    public void SaveRemoveChatContacts(System.Collections.Generic.Dictionary<string, string> contacts)
    {
        playManager.SaveRemoveChatContacts(contacts);
    }

    /// <summary>
    /// 清除指定账户沟通历史记录
    /// </summary>
    /// <param name="yunxinaccID"></param>
    /// <param name="unityAction"></param>
    public void ClearMsg(string yunxinaccID, UnityAction unityAction)
    {
        if (xinManager != null)
        {
            xinManager.ClearMsg(yunxinaccID, unityAction);
        }
    }

    /// <summary>
    /// 清除云信所有记录
    /// </summary>
    /// <param name="unityAction"></param>
    public void ClearAllMsg(UnityAction unityAction)
    {
        if (xinManager != null)
        {
            xinManager.ClearAllMsg(unityAction);
        }
    }

    /// <summary>
    /// 退出云信功能
    /// </summary>
    public void QuitYunXin(NIMLogoutType nIMLogoutType)
    {
        if (xinManager != null)
        {
            xinManager.QuitYunXin(nIMLogoutType);
        }

    }








    #endregion

    #region 首页启动的功能
    /// <summary>
    /// 首页--护理站查询
    /// </summary>
    public void QueryNursingStation(string nursingTypeURL, UnityAction<string> nursingCallback)
    {
        homeManager.QueryNursingStation(nursingTypeURL, nursingCallback);
    }

    /// <summary>
    /// 首页--护理站模糊查询
    /// </summary>
    /// <param name="search"></param>
    /// <param name="searchnursingCallback"></param>
    /// <param name="limit"></param>
    public void QuerySearchNursingStation(string url, string search, UnityAction<string> searchnursingCallback, int limit = 0)
    {
        homeManager.QuerySearchNursingStation(url, search, searchnursingCallback, limit);
    }

    /// <summary>
    /// 首页--ScrollViewLoading功能
    /// </summary>
    /// <param name="jsoncallback"></param>
    /// <param name="limit"></param>
    public void LoadingMoreNursingStation(string url, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        homeManager.LoadingMoreNursingStation(url, jsoncallback, limit);
    }

    public void productSearch(string url, string tname, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        homeManager.productSearch(url, tname, jsoncallback, limit);
    }


    #endregion


    #region 导航功能

    /// <summary>
    /// 如果开启导航使用此功能
    /// </summary>
    public void StartMaps(string Targetlat, string Targetlon, OnlineMaps onlineMaps)
    {
        // Runs on the facade because managers are not MonoBehaviours and cannot start coroutines
        // themselves.
        StartCoroutine(mapManager.StartGPS(Targetlat, Targetlon, onlineMaps));
    }

    public void StopGPS()
    {
        if (onlineMaps != null)
        {
            onlineMaps.gameObject.SetActive(false);
        }
        mapManager.StopGPS();
    }

    #endregion

    /// <summary>
    /// 卸载时执行
    /// </summary>
    void OnDestroy()
    {
        // GPS is stopped before the managers are destroyed, because StopGPS still uses mapManager.
        StopGPS();
        DestroyManager();
    }
    #endregion

}
