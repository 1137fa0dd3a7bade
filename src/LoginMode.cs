public enum LoginMode
{
    /// <summary>
    /// UserLoginCallback dispatches on these two values and ignores any other.
    /// </summary>
    ACCOUNTPASSWORD,//账号密码登录
    MOBILELANDING,//手机登录

}
