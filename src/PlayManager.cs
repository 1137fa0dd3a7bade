/*
 * Handles user login, SMS verification codes, password changes and the local files for the user
 * profile and chat contacts. Each login path posts to the login endpoint and takes typeid from the
 * response. These paths are auto-login from the saved file in NoLandfall, account-password login
 * and phone login. After that they query the user info, and UserInfoGet fills userInfo, saves it
 * under persistentDataPath and pushes the main panels. UserLoginCallback branches on the loginMode
 * field, so the two public login methods set it before sending. CancellationAccount clears the
 * Cache* properties and deletes the saved profile.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using User.UserInfo;
using UnityEngine;
using LitJson;
using static ToolsConfig.Tools;
using System;

public class PlayManager : BaseManager
{

    /// <summary>
    /// Appended to Application.persistentDataPath; NoLandfall decides whether to auto-login by
    /// checking whether this file exists.
    /// </summary>
    private string filename = "/userinfo.dat";//保存用户的信息
    /// <summary>
    /// Suffix for the per-user chat file, whose path is persistentDataPath + "/" + YunXinAccid +
    /// this suffix.
    /// </summary>
    private string chatfilename = ".dat";//保存用的聊天记录

    /// <summary>
    /// Relative endpoint paths passed to facade.OnNetworkAccess; both login modes post to this same
    /// URL.
    /// </summary>
    private string UserLoginURL="user/user_login";//账号密码登录
    private string SendPhoneCode="user/user_sendSmsCode";//发送验证码
    private string PasswordChangeURL = "user/user_pwdupdate";//修改密码
    private string ChangePhoneNum = "user/user_bindphone";//改绑手机号

    private string UserInfoQueryURL = "user/user_find";//用户信息查询

    /// <summary>
    /// Set from data.typeid of a login response, or of a send-code response that contains typeid,
    /// and sent as typeid with the user info and password change requests.
    /// </summary>
    public string typeID;//登陆后的唯一标识
    internal UserInfo userInfo;//缓存用户信息
    internal ChatRecord chatRecord;//聊天记录
    internal LoginMode loginMode;//登录模式
    /// <summary>
    /// The auto-login callbacks add typeid and type to this same form and reuse it for the info
    /// query, so that request also carries uphone and, for account logins, upwd.
    /// </summary>
    internal WWWForm wwwform;

    /// <summary>
    /// Stored so the response handlers can report the result later; a null argument leaves the
    /// previously stored action in place.
    /// </summary>
    Action<bool> VerificationResultCallback;
    Action<bool> UserPasswordChange;

    /// <summary>
    /// Last code returned by the send-code endpoint; VerificationCodeVerification compares the
    /// user's input against it locally.
    /// </summary>
    internal string VerificationCode { get; set; }
    public PlayManager(GameFacade facade) : base(facade)
    {
    }
    internal string CachePhoneNumber { get; set; }
    internal string CacheUserName { get; set; }
    internal string CacheUserPassword { get; set; }
    internal string CacheRealName { get; set; }
    internal string CacheAddress { get; set; }

    /// <summary>
    /// RecentContactID starts as an empty dictionary so it is not null before
    /// SaveRemoveChatContacts replaces it.
    /// </summary>
    public override void OnInit()
    {
        userInfo = new UserInfo();
        chatRecord = new ChatRecord();
        chatRecord.RecentContactID = new Dictionary<string, string>();
    }
    /// <summary>
    /// 无需登录
    /// </summary>
    public void NoLandfall()
    {
        //如果存在用户信息文件则自动验证登录功能
        if (File.Exists(Application.persistentDataPath+filename))
        {
            Debug.Log(Application.persistentDataPath + filename);
            //反序列化文件

            userInfo = JsonDeserialize<UserInfo>(Application.persistentDataPath + filename);

            wwwform= new WWWForm();
            wwwform.AddField("uphone", userInfo.UserPhone);
  
            // A saved password selects an account-password auto-login; otherwise the login request
            // carries only uphone.
            if (userInfo.Password != null)
            {
                wwwform.AddField("upwd", userInfo.Password);

                facade.OnNetworkAccess(UserLoginURL, wwwform, (string data) =>
                { Debug.Log("账号密码自动登录" + data);

                    if (facade.ISReturnValue(data))
                    {
                        JsonData return_info = JsonMapper.ToObject(data);
                         Debug.Log("账号密码自动登录成功");

                         // typeid is read from data.typeid of the login response.
                         typeID = return_info["data"]["typeid"].ToString();
                        wwwform.AddField("typeid", typeID);
                        wwwform.AddField("type", "user");
                        
                            facade.OnNetworkAccess(UserInfoQueryURL, wwwform, UserInfoGet,true);

                       
                    }
                    else
                    {
                        Debug.Log("账号密码自动登录失败");
                         facade.ShowMessage("自动登录失败");
                        // A failed auto-login clears the cached fields and deletes the profile
                        // file, so the next launch stays on the login screen.
                        CancellationAccount();
                    }

                }, true);
            }
            else
            {
                facade.OnNetworkAccess(UserLoginURL, wwwform, (string data) =>
                {
                    Debug.Log("手机号自动登录" + data);
                    if (facade.ISReturnValue(data))
                    {
                        Debug.Log("手机号自动登录");
                        JsonData return_info = JsonMapper.ToObject(data);
                        typeID = return_info["data"]["typeid"].ToString();

                        wwwform.AddField("typeid", typeID);
                        wwwform.AddField("type", "user");
                            facade.OnNetworkAccess(UserInfoQueryURL, wwwform, UserInfoGet,true);

                    }
                    else
                    {
                        Debug.Log("手机号自动失败");
                        CancellationAccount();
                    }

                }, true);
            }

        }
        else//如果不存在用户信息文件，停留在登录界面
        {
            Debug.Log("请登录");
        }
    }

    /// <summary>
    /// 手机号登录界面
    /// </summary>
    public void  PhoneNumberLogin(WWWForm wWWForm,LoginMode mode,string uphone)
    {
        loginMode = mode;
        // The login is sent only when the entered number equals CachePhoneNumber; otherwise
        // nothing is sent and no message is shown.
        if (string.Equals(CachePhoneNumber,uphone))
        {
            facade.OnNetworkAccess(UserLoginURL, wWWForm, UserLoginCallback,true);
        }
    }

    /// <summary>
    /// 账号登录界面
    /// </summary>
    public void AccountPasswordLogin(WWWForm wWWForm,string uphone,string passwd,LoginMode mode)
    {
        loginMode = mode;
        facade.OnNetworkAccess(UserLoginURL, wWWForm, UserLoginCallback, true);
        // Copies the cached password into userInfo without waiting for the response, so it is part
        // of the object that UserInfoGet later writes to the profile file and that NoLandfall
        // reads for auto-login.
        userInfo.Password = CacheUserPassword;
    }

    private void UserLoginCallback(string callback)
    {
        // loginMode was set by whichever public login method sent the request; the default branch
        // ignores the response.
        switch (loginMode)
        {
            case LoginMode.ACCOUNTPASSWORD:
                AccountPasswordLoginCallback(callback);
                break;
            case LoginMode.MOBILELANDING:
                PhoneNumberLoginCallback(callback);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 账号登录回调函数
    /// </summary>
    private void AccountPasswordLoginCallback(string callback)
    {
        // Parsed before the success check so the failure branch can log msg.
        JsonData return_info = JsonMapper.ToObject(callback);

        if (facade.ISReturnValue(callback))
        {
            Debug.Log(callback);
            WWWForm form = new WWWForm();
            typeID= return_info["data"]["typeid"].ToString();
            // The info query uses the cached phone number and password rather than the values
            // passed to AccountPasswordLogin.
            form.AddField("uphone", CachePhoneNumber);

            form.AddField("upwd", CacheUserPassword);
            form.AddField("typeid", typeID);
            form.AddField("type", "user");


            facade.OnNetworkAccess(UserInfoQueryURL, form, UserInfoGet,true);
        }
        else
        {
            facade.ShowMessage("账号/密码错误");
            Debug.Log(get_utf8(return_info["msg"].ToString()));
 
        }
    }

    /// <summary>
    /// 手机号登录回调函数
    /// </summary>
    private void PhoneNumberLoginCallback(string callback)
    {
        if (facade.ISReturnValue(callback))
        {
            Debug.Log("手机登录接口返回值：" + callback);
            JsonData post_callback = JsonMapper.ToObject(callback);
            // Accepts typeid either at data.typeid or, when that is null, at data.info.typeid.
            if (post_callback["data"]["typeid"]!=null)
            {
                typeID = post_callback["data"]["typeid"].ToString();//防止出现业务方接口返回的字段不同
            }
            else
            {
                typeID = post_callback["data"]["info"]["typeid"].ToString();
            }
            Debug.Log(typeID);
            WWWForm form = new WWWForm();
            form.AddField("typeid", typeID);
            form.AddField("uphone", CachePhoneNumber);
            form.AddField("type", "user");
            facade.OnNetworkAccess(UserInfoQueryURL, form,UserInfoGet,true);
        }
        else
        {
            Debug.Log(callback);
            facade.ShowMessage("登录失败");
        }
    }

    /// <summary>
    /// 用户信息读取
    /// </summary>
    private void UserInfoGet(string callback)
    {
        JsonData unpackeddata = JsonMapper.ToObject(callback);

        if (facade.ISReturnValue(callback))
        {
            Debug.Log("获取用户信息返回值：" + callback);
            //解析用户信息
            userInfo.UerName=unpackeddata["data"]["uname"]==null ? string.Empty:get_utf8(unpackeddata["data"]["uname"].ToString());

            // As with uname above, each field becomes an empty string when its JSON value is null
            // and otherwise passes through get_utf8.
            userInfo.YunXinToken= unpackeddata["data"]["token"] == null ? string.Empty : get_utf8(unpackeddata["data"]["token"].ToString());

            userInfo.RealName = unpackeddata["data"]["reality_uname"] == null ? string.Empty : get_utf8(unpackeddata["data"]["reality_uname"].ToString());

            userInfo.UserAddress= unpackeddata["data"]["address"] == null ? string.Empty : get_utf8(unpackeddata["data"]["address"].ToString());

            userInfo.UserPhone = unpackeddata["data"]["uphone"] == null ? string.Empty : get_utf8(unpackeddata["data"]["uphone"].ToString());

            userInfo.YunXinAccid = unpackeddata["data"]["accid"] == null ? string.Empty : get_utf8(unpackeddata["data"]["accid"].ToString());

            userInfo.Uid = unpackeddata["data"]["uid"] == null ? string.Empty : get_utf8(unpackeddata["data"]["uid"].ToString());


            // Writes the profile and then reads it back into userInfo, so the object in memory
            // matches what NoLandfall will load on the next launch.
            JsonSerialize(userInfo, Application.persistentDataPath + filename);

            userInfo = JsonDeserialize<UserInfo>(Application.persistentDataPath + filename);
            Debug.Log("用户名：" + userInfo.UerName + "\n" +
                "真实姓名：" + userInfo.RealName + "\n" +
                "用户地址：" + userInfo.UserAddress + "\n" +
                "用户电话：" + userInfo.UserPhone + "\n" +
                "YunXinAccid：" + userInfo.YunXinAccid);
            // HomePanel is pushed last, so it ends on top of the stack, and each push pauses the
            // panel beneath it.
            facade.uIManager.PushPanel(UIPanelType.UserInfoPanel);
            facade.uIManager.PushPanel(UIPanelType.DialoguePanel);
             facade.uIManager.dialoguePanel.LoadYunXin();
            facade.uIManager.PushPanel(UIPanelType.HomePanel);

            facade.ShowMessage("登录成功");
        }
        else
        {
            Debug.Log("登录失败" + get_utf8(unpackeddata["msg"].ToString()));
            facade.ShowMessage("登录失败");
        }
     
    }

    /// <summary>
    /// 保存登录移除记录
    /// </summary>
    public void SaveRemoveChatContacts(Dictionary<string,string> contacts)
    {
        // Replaces the whole contact dictionary and overwrites the file named after
        // userInfo.YunXinAccid, which UserInfoGet must have filled, since the file name is built
        // from it.
        chatRecord.RecentContactID = contacts;
        JsonSerialize(chatRecord, Application.persistentDataPath + "/" + userInfo.YunXinAccid+ chatfilename);
    }

    public void SendPhoneVerificationCode(WWWForm wWWForm,int VerificationID,Action <bool>action)
    {
        // Adds templateid to the caller's own form object before posting it.
        wWWForm.AddField("templateid", VerificationID);
        facade.OnNetworkAccess(SendPhoneCode, wWWForm, VerificationCodeCallback,true);

        if (action != null)
        {
            VerificationResultCallback = action;
        }
    }

    /// <summary>
    /// 发送验证码回调
    /// </summary>
    private void VerificationCodeCallback(string callback)
    {
        JsonData unpackeddata = JsonMapper.ToObject(callback);

        if (facade.ISReturnValue(callback))
        {
            Debug.Log(callback);
            // Checks the raw text for typeid before indexing, so a response without it keeps the
            // current typeID.
            if (callback.Contains("typeid"))//偶尔业务接口会返回typeid字段，需要对返回值进行筛选
            {
                typeID = unpackeddata["data"]["typeid"].ToString();
            }
            // The code in data.obj is kept for the local comparison in
            // VerificationCodeVerification.
            VerificationCode= unpackeddata["data"]["obj"].ToString();
            facade.ShowMessage("验证码发送成功");
            VerificationResultCallback(true);
        }
        else
        {
            facade.ShowMessage("验证码发送失败");
            Debug.Log(get_utf8(unpackeddata["msg"].ToString()));
            VerificationResultCallback(false);
        }
    }

    /// <summary>
    /// 验证码验证
    /// </summary>
    /// <param name="Code">获得的用户输入的验证码</param>
    public void VerificationCodeVerification( string Code, Action<bool> check)
    {
        // Compares the input to the stored code as strings; when VerificationCode is null, only
        // null input matches.
        if (string.Equals(Code,VerificationCode))
        {
            Debug.Log("验证码成功");
            check(true);
        }
        else
        {
            facade.ShowMessage("验证失败");
            Debug.Log("验证码失败");
            check(false);
        }
    }


    /// <summary>
    /// 修改用户密码
    /// </summary>
    /// <param name="wWWForm">请求表单</param>
    /// <param name="action">修改结果回调</param>
    public void UserPasswordModification(WWWForm wWWForm,Action <bool> action)
    {

        // Uses the typeID stored from the last login or send-code response.
        wWWForm.AddField("typeid", typeID);
        wWWForm.AddField("type", "user");
        facade.OnNetworkAccess(PasswordChangeURL, wWWForm, ChangeUserPasswordCallback,true);
        if(action!= null)
        {
            UserPasswordChange = action;
        }
    }

    /// <summary>
    /// 修改用户密码回调
    /// </summary>
    private void ChangeUserPasswordCallback(string callback)
    {
        JsonData unpackeddata = JsonMapper.ToObject(callback);

        if (facade.ISReturnValue(callback))
        {
            Debug.Log(callback);
     
            // After success is reported, the account is cleared, so the user has to log in again
            // with the new password.
            UserPasswordChange(true);
            //修改密码成功

            //需要注销账户
            CancellationAccount();

        }
        else
        {
     
            UserPasswordChange(false);
            Debug.Log("修改密码失败：" + get_utf8(unpackeddata["msg"].ToString()));
        }
    }

    /// <summary>
    /// 对象序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="serializeObject">被序列化的类</param>
    /// <param name="savePath"> 保存路径</param>
    public void JsonSerialize<T>(T serializeObject,string savePath) where T:class,new()
    {

        //保存路径
        FileStream fileStream = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite,FileShare.ReadWrite);
        //将对象转换为Json数据
        byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(serializeObject));
        // FileMode.Create has already truncated any existing file, so the file holds only the new
        // JSON.
        fileStream.Write(bytes, 0, bytes.Length);
        //关闭写入  
        fileStream.Close();
    }

    /// <summary>
    /// 反序列化对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="readPath"></param>
    /// <returns></returns>
    public T JsonDeserialize<T>(string readPath) where T:class, new()
    {
        // Reads the whole file as UTF-8 and has Json.NET build T; a missing file makes
        // File.ReadAllText throw.
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(readPath, Encoding.UTF8));//反序列化获得保存的数据
    }

    /// <summary>
    /// 注销账号清楚缓存数据
    /// 清除手机号，用户名，密码，真实姓名，地址等内存信息
    /// </summary>
    public void CancellationAccount()
    {
        // Of the in-memory state, only the Cache* properties are cleared; userInfo, typeID and
        // VerificationCode keep their values.
        CachePhoneNumber = null;
        CacheAddress = null;
        CacheRealName = null;
        CacheUserName = null;
        CacheUserPassword = null;
        //通过删除缓存文件来注销账户
        File.Delete(Application.persistentDataPath + filename);
        facade.HideLoading();
    }

}
