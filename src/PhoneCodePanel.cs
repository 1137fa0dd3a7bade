/*
 * Runs the verification-code screen: it shows the cached phone number, mirrors each typed
 * character into a row of child Text cells, and sends the code for checking once four or more
 * characters are in the field. A 60-second countdown keeps the resend button disabled. The
 * countdown is started by OnEnter, by OnResume and by a resend tap, and CountDownEnd re-enables
 * the button when it finishes. CurrentCoroutine is shared so that pausing, exiting or a successful
 * check can stop the running countdown. A successful check starts a mobile login with the cached
 * number.
 */
using System.Net.Mime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PhoneCodePanel : BasePanel
{
    /// <summary>
    /// 验证码输入框
    /// </summary>
    internal InputField PhoneCodeinputField;

    /// <summary>
    /// 输入验证码按钮
    /// </summary>
    internal Button ShowCodeInput;

    /// <summary>
    /// 返回按钮
    /// </summary>
    internal Button Btn_Back;

    /// <summary>
    /// 重发按钮
    /// </summary>
    internal Button Btn_Resend;

    /// <summary>
    /// 倒计时文本
    /// </summary>
    internal Text countdown;

    /// <summary>
    /// 拿到手机号所对应的文本
    /// </summary>
    internal Text Phonetext;

    /// <summary>
    /// 验证码文本
    /// </summary>
    internal Transform CodeText;

    
    /// <summary>
    /// Shows and hides the panel through alpha and blocksRaycasts while the GameObject stays
    /// active.
    /// </summary>
    internal CanvasGroup group;
    internal const string head = "Img_Bg/";

    /// <summary>
    /// Holds the running countdown so the lifecycle methods and CheckVerificationCode can stop it.
    /// </summary>
    internal Coroutine CurrentCoroutine;

    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        
        PhoneCodeinputField = transform.Find(head + "InputField_PhoneCode").GetComponent<InputField>();
        ShowCodeInput = transform.Find(head + "Btn_ShowCodeInput").GetComponent<Button>();
        Btn_Back = transform.Find(head + "Btn_Back").GetComponent<Button>();
        // The resend button lives on the Txt_Time object, and countdown reads the Text on that
        // same object, so the countdown label is the button's own label.
        Btn_Resend = transform.Find(head + "Txt_Time").GetComponent<Button>();
        countdown = Btn_Resend.GetComponent<Text>();
        Phonetext = transform.Find(head + "Txt_PhoneNumber").GetComponent<Text>();
        CodeText = transform.Find(head + "CodeText");
        
        //点击验证码管理事件添加
        ShowCodeInput.onClick.AddListener(OnClickInputCode);
        PhoneCodeinputField.onValueChanged.AddListener(InputPhoneCode);
        Btn_Back.onClick.AddListener(OnClickBack);
        // Resend clears the digit cells, disables itself and requests a new code for the cached
        // number. It then restarts the 60-second countdown, and CountDownEnd re-enables the button
        // when that ends.
        Btn_Resend.onClick.AddListener(delegate {
            for (int i = 0; i < CodeText.childCount; i++){
                CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
            }
            Btn_Resend.interactable = false;
            WWWForm uForm = new WWWForm();
            uForm.AddField("uphone", _facade.playManager.CachePhoneNumber);
            
            Debug.Log(_facade.playManager.CachePhoneNumber);
            
            _facade.SendPhoneVerificationCode(uForm,9714489);
            
            CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", countdown, "s)", CountDownEnd));
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();
        PhoneCodeinputField.Select();
        group.blocksRaycasts = true;
        group.alpha = 1;
        Phonetext.text = _facade.playManager.CachePhoneNumber;
        for (int i = 0; i < CodeText.childCount; i++){
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        Btn_Resend.interactable = false;
        CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", countdown, "s)", CountDownEnd));
    }

    public override void OnPause()
    {
        base.OnPause();
        group.blocksRaycasts = false;
        group.alpha = 0;
        // Stopping here halts the countdown while the panel is hidden; OnResume restarts it from
        // 60 if resend is still disabled.
        StopCoroutine(CurrentCoroutine);
    }

    public override void OnResume()
    {
        base.OnResume();
        group.blocksRaycasts = true;
        group.alpha = 1;
        for (int i = 0; i < CodeText.childCount; i++){
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        // OnPause stopped the countdown: while resend is still disabled it starts again.
        if (!Btn_Resend.interactable)
        {
            CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", countdown, "s)", CountDownEnd));
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        group.blocksRaycasts = false;
        group.alpha = 0;
        StopCoroutine(CurrentCoroutine);
    }

    /// <summary>
    /// Clears every cell, then writes character i of the field into child i of CodeText. For
    /// example, "123" fills the first three cells and leaves the rest empty.
    /// </summary>
    private void InputPhoneCode(string callback)
    {
        for (int i = 0; i < CodeText.childCount; i++){
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }

        for (int i = 0; i < callback.ToCharArray().Length; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = callback[i].ToString();
        }

        // Verification is requested on every change that leaves four or more characters, so each
        // further edit sends another check.
        if (callback.ToCharArray().Length >= 4)
        {
            VerificationCode(callback);
        }

    }

    private void VerificationCode(string code)
    {
        Debug.Log("验证：" + code);
        _facade.VerificationCodeVerification(code,CheckVerificationCode);
    }
    
    /// <summary>
    ///  验证返回
    /// </summary>
    /// <param name="check"></param>
    private void CheckVerificationCode(bool check)
    {
        // On success the countdown stops and a login in MOBILELANDING mode is sent with the cached
        // number. On failure only a message is shown, and the typed code stays in place.
        if(check)
        {
            StopCoroutine(CurrentCoroutine);
            WWWForm uForm = new WWWForm();
            uForm.AddField("uphone",_facade.playManager.CachePhoneNumber);
            _facade.PhoneNumberLogin(uForm, LoginMode.MOBILELANDING,_facade.playManager.CachePhoneNumber);
        }
        else
        {
            Debug.Log("验证码错误");
            _facade.ShowMessage("验证码错误");
        }
        
    }

    /// <summary>
    /// 点击输入验证码
    /// </summary>
    private void OnClickInputCode()
    {
        PhoneCodeinputField.text = string.Empty;
        PhoneCodeinputField.Select();
        for (var i = 0; i < CodeText.childCount; i++){
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// 点击返回上一级
    /// </summary>
    private void OnClickBack()
    {
        Debug.Log("返回上一个页面");
        _uIManager.PopPanel();
    }

    /// <summary>
    /// 倒计时结束方法
    /// </summary>
    private void CountDownEnd()
    {
        // Passed as the end callback to every CountDown call; it re-enables resend and replaces
        // the countdown text.
        Btn_Resend.interactable = true;
        countdown.text = "再次发送";
    }
}
