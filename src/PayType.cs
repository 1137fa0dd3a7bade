/// <summary>
/// 支付类型
/// </summary>
enum payType
{
    /// <summary>
    /// Default is 0, so an unset payType field reads as Default.
    /// </summary>
    Default ,
    WechatPay,
    AliPay,


}
