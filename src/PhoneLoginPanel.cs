/*
 * Drives the login screen, which holds two subpanels: one for phone number plus code and one for
 * phone number plus password. IsChangeLogin flips between them. On the code path, 11 or more
 * characters enable the get-code button. GetPhoneCode sends the number and caches it, and its
 * callback pushes the code panel when sending succeeded. On the password path, both fields are
 * checked for content, cached in playManager and sent to AccountLogin. The screen also slides a
 * user-agreement panel in and out, opens the forgot-password panel, and shows or hides itself
 * through a CanvasGroup in the lifecycle overrides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using DG.Tweening;


/// <summary>
/// 手机登陆界面
/// </summary>
public class PhoneLoginPanel : BasePanel
{
    /// <summary>
    /// 用户头像图片
    /// </summary>
    internal RawImage headImg;

    /// <summary>
    /// 手机输入框
    /// </summary>
    internal InputField phoneInput;

    /// <summary>
    /// 获取手机验证码按钮
    /// </summary>
    internal Button getPhoneCode_btn;

    /// <summary>
    /// 转到密码登陆按钮
    /// </summary>
    internal Button ChangePasswordLogin_btn;

    /// <summary>
    /// head标识符
    /// </summary>
    internal const string head = "Img_Bg/";
    
    /// <summary>
    /// Visibility is switched through alpha and blocksRaycasts while the GameObject stays active.
    /// </summary>
    internal CanvasGroup group;

    /// <summary>
    /// 头像本地存储路径：不管WWW还是webquest都是utf8编码，NTFS下默认也是utf8编码
    /// </summary>
    private const string headSavepath = "headImg";

    /// <summary>
    /// 整体密码登陆面板
    /// </summary>
    internal GameObject  passloadpanel;
    /// <summary>
    /// Root of the code-login subpanel; ChangePasswordLoad always gives it the opposite active
    /// state from passloadpanel.
    /// </summary>
    internal GameObject Phoneloadpanel;

    /// <summary>
    /// 用户手机号输入框
    /// </summary>
    internal InputField phoneinput_pass;

    /// <summary>
    /// 用户密码输入框
    /// </summary>
    internal InputField passwordinput_pass;

    /// <summary>
    /// 登陆游戏按钮
    /// </summary>
    internal Button Load_btn;

    /// <summary>
    /// 点击转为验证码登陆按钮
    /// </summary>
    internal Button ChangePhoneLogin_btn;

    /// <summary>
    /// _点击忘记密码按钮
    /// </summary>
    internal Button ForgetPassword_btn;

    /// <summary>
    /// 开关密码显示状态
    /// </summary>
    internal Toggle Toggle_ShowPassword;

    /// <summary>
    /// 密码框内容背景
    /// </summary>
    internal Image Background;
    /// <summary>
    /// True while the password subpanel is the active one; it starts false, and until the first
    /// switch the subpanels keep whatever active state the scene gives them.
    /// </summary>
    internal bool IsChangeLogin;

    internal Button UserAgreementBtn;
    internal Transform UserAgreementPanel;
    internal Button backAgreementBtn;
    
    public void Awake()
    {
        UserAgreementBtn = transform.Find("Img_Bg/UserAgreement").GetComponent<Button>();
        UserAgreementPanel = transform.Find("Img_Bg/UserAgreementPanel");
        backAgreementBtn = transform.Find("Img_Bg/UserAgreementPanel/Title/Bg/Return").GetComponent<Button>();
        // The agreement panel tweens its local x over 0.2 seconds: to 0 on open and back to 1125
        // on return.
        UserAgreementBtn.onClick.AddListener(delegate
        {
            UserAgreementPanel.DOLocalMoveX(0, 0.2f);
        });
        backAgreementBtn.onClick.AddListener(delegate
        {
            UserAgreementPanel.DOLocalMoveX(1125, 0.2f);
        });
        group = GetComponent<CanvasGroup>();
        headImg = transform.Find(head + "Img_Icon").GetComponent<RawImage>();
        phoneInput = transform.Find(head + "Phone/InputField_PhoneNumber").GetComponent<InputField>();
        getPhoneCode_btn = transform.Find(head + "Phone/Btn_GetPhoneCode").GetComponent<Button>();
        ChangePasswordLogin_btn = transform.Find(head + "Phone/Btn_ChangePasswordLogin").GetComponent<Button>();
        
        
        passloadpanel = transform.Find(head + "Password").gameObject;
        Phoneloadpanel = transform.Find(head + "Phone").gameObject;
        
        //添加用户账号输入显示事件
        phoneInput.onValueChanged.AddListener(delegate(string a) {
            // Counts characters, not digits: 10 characters leave the button disabled and 11 or
            // more enable it.
            getPhoneCode_btn.interactable = phoneInput.text.ToCharArray().Length >= 11;
        });
        
        //点击获取验证码按钮响应事件
        getPhoneCode_btn.onClick.AddListener(GetPhoneCode);
         
        
        //点击进入密码登陆界面响应事件
        ChangePasswordLogin_btn.onClick.AddListener(ChangePasswordLoad);
        phoneinput_pass = transform.Find(head + "Password/InputField_PhoneNumber").GetComponent<InputField>();
        passwordinput_pass = transform.Find(head + "Password/InputField_Password").GetComponent<InputField>();
        Load_btn = transform.Find(head + "Password/Btn_Login").GetComponent<Button>();
        ForgetPassword_btn = transform.Find(head + "Password/Btn_ForgetPassword").GetComponent<Button>();
        ChangePhoneLogin_btn = transform.Find(head + "Password/Btn_ChangePhoneLogin").GetComponent<Button>();
        Toggle_ShowPassword = transform.Find(head + "Password/Toggle_ShowPassword").GetComponent<Toggle>();
        Background = Toggle_ShowPassword.transform.Find("Background").GetComponent<Image>();
        // Finishing the phone entry moves focus to the password field and empties it, so a
        // password always starts blank after the number is edited.
        phoneinput_pass.onEndEdit.AddListener(PasswordPanelInput);
        Load_btn.onClick.AddListener(PasswordPanelLoad);
        // Both switch buttons share ChangePasswordLoad, which flips IsChangeLogin, so each tap
        // swaps which of the two subpanels is active.
        ChangePhoneLogin_btn.onClick.AddListener(ChangePasswordLoad);
        
        // When the toggle is off, the Background image shows and the password appears as plain
        // text. When it is on, the image is hidden and the field is set to Password. ForceLabelUpdate
        // redraws the text in the new content type without retyping.
        Toggle_ShowPassword.onValueChanged.AddListener(delegate(bool a)
        {
            if (!Toggle_ShowPassword.isOn)
            {
                Background.enabled = true;
                passwordinput_pass.contentType = InputField.ContentType.Standard;
            }
            else
            {
                Background.enabled = false;
                passwordinput_pass.contentType = InputField.ContentType.Password;
            }
            passwordinput_pass.ForceLabelUpdate();

        });

        ForgetPassword_btn.onClick.AddListener(delegate
        {
            // Pushing the forgot-password panel on top sends this panel through OnPause.
            _uIManager.PushPanel(UIPanelType.ForgetPasswordPanel);
        });
        
    }

    private void Start()
    {
        Facade.NoLandfall();
    }


    /// <summary>
    /// The number is cached whether or not sending succeeds; PhoneCodePanel displays this cached
    /// value and resends to it.
    /// </summary>
    void GetPhoneCode()
    {
        WWWForm uForm = new WWWForm();
        uForm.AddField("uphone",phoneInput.text);

        _facade.SendPhoneVerificationCode(uForm, 9714489, SendPhoneVerificationCallback);
        _facade.playManager.CachePhoneNumber = phoneInput.text;
    }

    /// <summary>
    /// On success, pushing PhoneCodePanel pauses this panel; on failure the screen stays as it is,
    /// and the user can tap again.
    /// </summary>
    private void SendPhoneVerificationCallback(bool isSend)
    {
        if (isSend)
        {
            _facade.ShowMessage("验证码发送成功");
            _uIManager.PushPanel(UIPanelType.PhoneCodePanel);
        }
        else
        {
            Debug.Log("验证码发送失败");
            _facade.ShowMessage("验证码发送失败");
        }
    }

    void ChangePasswordLoad()
    {
        // Flipping from the initial false to true shows the password subpanel and hides the code
        // subpanel; the next tap reverses this.
        IsChangeLogin = !IsChangeLogin;
        passloadpanel.SetActive(IsChangeLogin);
        Phoneloadpanel.SetActive(!IsChangeLogin);
    }

    private void PasswordPanelInput(string callback)
    {
        passwordinput_pass.Select();
        passwordinput_pass.text = string.Empty;

    }

    void PasswordPanelLoad()
    {
        // Rejects the attempt if either field is empty. Otherwise both values are cached and sent
        // twice: once as the uphone and upwd form fields and once as separate arguments.
        if (phoneinput_pass.text.ToCharArray().Length <= 0 || passwordinput_pass.text.ToCharArray().Length <= 0)
        {
            Debug.Log("请输入手机号与密码");
            _facade.ShowMessage("请输入手机号与密码");
            return;
        }
        WWWForm uForm = new WWWForm();
        uForm.AddField("uphone",phoneinput_pass.text);
        _facade.playManager.CachePhoneNumber = phoneinput_pass.text;

        uForm.AddField("upwd",passwordinput_pass.text);
        _facade.playManager.CacheUserPassword = passwordinput_pass.text;

        _facade.AccountLogin(uForm, phoneinput_pass.text, passwordinput_pass.text, LoginMode.ACCOUNTPASSWORD);

    }

    public override void OnEnter()
    {
        base.OnEnter();
        //恢复缓存
        phoneInput.text = Facade.playManager.CachePhoneNumber == null ? string.Empty : Facade.playManager.CachePhoneNumber;
        phoneinput_pass.text = string.Empty;
        passwordinput_pass.text = string.Empty;
        
        group.alpha = 1;
        group.blocksRaycasts = true;
        
    }

    public override void OnPause()
    {
        base.OnPause();
        // Pausing only hides the panel without clearing input, so text entered before a pushed
        // panel is still there after OnResume.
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
        group.alpha = 0;
        group.blocksRaycasts = false;

    }
}
