using UnityEngine;

/// <summary>
/// UI面板类型  
/// </summary>


public enum UIPanelType
{
    /// <summary>
    /// Member names are parsed from JSON strings, so renaming one breaks loading of the panel path
    /// file.
    /// </summary>
    LeadPanel,//引导页
    PhoneLoginPanel,//手机号登录界面
    PhoneCodePanel,//手机验证码页面
    ForgetPasswordPanel,//忘记密码页面
    ForgetCodePanel,//忘记密码验证码
    ForgetAgainPanel,//修改密码页面
    LoadingPanel,//加载页面
    UserInfoPanel,//用户信息页面
    DialoguePanel,//对话列表页面
    OrderPanel,//订单中心
    MessagePanel,//消息弹窗
    OrderInfoPanel,//订单详情Panel
    ConfirmPanel,//提示是否取消订单
    /// <summary>
    /// PopPanel matches HomePanel and the other root panels by name.
    /// </summary>
    HomePanel,//主菜单
    ServiceTypePanel,//服务类型页面
    NursingShopInfoPanel,//护理商品详情
    DatePanel,//选择时间日期页面
    MapInfoPanel,//服务时间和地址确认
    NursingInfoPanel,//护理确认页面
    NursingOrderDetailsPanel,//护理订单详情页面
    PayPanel,//支付页面
    OrderEvaluationPanel,//立即评价页面

}
