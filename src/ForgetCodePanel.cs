/*
 * Drives the screen where the user types the SMS code sent to the phone number cached in
 * _facade.playManager. Entering clears the digit slots, shows the cached number, disables resend
 * and starts a 60-step countdown through _facade.CountDown, whose end callback CountDownEnd turns
 * resend back on. Each keystroke is copied into the slots, and at four characters the code goes to
 * _facade.VerificationCodeVerification. Success opens ForgetAgainPanel. CurrentCoroutine is
 * started by enter, resume and resend, and stopped by pause, exit and success.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ForgetCodePanel : BasePanel
{
    #region 界面组件

    internal CanvasGroup group;
    internal Button back_btn;
    internal Text Txt_PhoneNumber;
    internal Text Txt_Time;
    internal Button btn_Time;
    internal Button Btn_ShowCodeInput;
    internal InputField InputField_ForgetCode;
    /// <summary>
    /// Holds one child Text per digit slot; InputPhoneCode writes character i of the input into
    /// child i.
    /// </summary>
    internal Transform CodeText; 
    #endregion

    #region 私有变量，常量

    const string head = "Img_Bg/";
    /// <summary>
    /// Each start overwrites this handle, so only the most recently started countdown can be
    /// stopped through it.
    /// </summary>
    internal Coroutine CurrentCoroutine;
    #endregion

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        back_btn = transform.Find(head + "Btn_Back").GetComponent<Button>();
        Txt_PhoneNumber = transform.Find(head + "Txt_PhoneNumber").GetComponent<Text>();
        Txt_Time = transform.Find(head + "Txt_Time").GetComponent<Text>();
        btn_Time = Txt_Time.GetComponent<Button>();
        Btn_ShowCodeInput = transform.Find(head + "Btn_ShowCodeInput").GetComponent<Button>();
        InputField_ForgetCode = transform.Find(head + "InputField_ForgetCode").GetComponent<InputField>();
        CodeText = transform.Find(head + "CodeText");

        Btn_ShowCodeInput.onClick.AddListener(OnClickInputCode);
        InputField_ForgetCode.onValueChanged.AddListener(InputPhoneCode);

        back_btn.onClick.AddListener(() => { _uIManager.PopPanel(); });

        //重新发送
        btn_Time.onClick.AddListener(() => {

            // Resending blanks the digit slots so the user starts typing the new code from the
            // first slot.
            for (int i = 0; i < CodeText.childCount; i++)
            {
                CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
            }
            // Resend stays disabled until CountDownEnd runs, and OnResume also reads this flag to
            // decide whether to restart the countdown.
            btn_Time.interactable = false;
            WWWForm form = new WWWForm();
            form.AddField("uphone", _facade.playManager.CachePhoneNumber);
            Debug.Log(_facade.playManager.CachePhoneNumber);
            _facade.SendPhoneVerificationCode(form, 9714490);
            // CountDown is given the count 60, the label text before and after the number, and
            // CountDownEnd to call when it finishes.
            CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", Txt_Time, "s)", CountDownEnd));
        });
    }


    public override void OnEnter()
    {
        base.OnEnter();
        // Raycasts are turned on only after the slide to x=0 completes, so the panel takes no
        // clicks while it is moving.
        transform.DOLocalMoveX(0, 0.2f).OnComplete(() => { group.blocksRaycasts = true; });
        for (int i = 0; i < CodeText.childCount; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        Txt_PhoneNumber.text = _facade.playManager.CachePhoneNumber;
        InputField_ForgetCode.Select();
        btn_Time.interactable = false;
        CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", Txt_Time, "s)", CountDownEnd));
    }
    public override void OnPause()
    {
        base.OnPause();
        // Slides off to x=1125 and stops taking clicks once it gets there.
        transform.DOLocalMoveX(1125f, 0.2f).OnComplete(() => { group.blocksRaycasts = false; });
        // Pausing stops the countdown; OnResume starts it again while resend is still disabled.
        StopCoroutine(CurrentCoroutine);
    }
    public override void OnResume()
    {
        base.OnResume();
        transform.DOLocalMoveX(0, 0.2f).OnComplete(() => { group.blocksRaycasts = true; });
        for (int i = 0; i < CodeText.childCount; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        // If resend is still disabled, the countdown was cut short by OnPause, so it restarts at
        // 60 rather than at the time that was left.
        if (!btn_Time.interactable)
        {
            CurrentCoroutine = StartCoroutine(_facade.CountDown(60, "重新发送(", Txt_Time, "s)", CountDownEnd));
        }
    }
    public override void OnExit()
    {
        base.OnExit();
        transform.DOLocalMoveX(1125f, 0.2f).OnComplete(() => { group.blocksRaycasts = false; });
        StopCoroutine(CurrentCoroutine);
    }

    private void InputPhoneCode(string callback)
    {
        // Every change blanks all slots and then refills them from the start, so a deletion also
        // clears the trailing slot. For example, going from "123" to "12" leaves slot 2 empty.
        for (int i = 0; i < CodeText.childCount; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        for (int i = 0; i < callback.ToCharArray().Length; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = callback[i].ToString();
        }

        //输入4位验证码
        if (callback.ToCharArray().Length >= 4)
        {
            VerificationCode(callback);
        }
    }
    private void VerificationCode(string code)
    {
        Debug.Log("验证");
        _facade.VerificationCodeVerification(code, CheckVerificationCode);
    }
    private void CheckVerificationCode(bool check)
    {
        if (check)
        {
            // Stops the countdown before ForgetAgainPanel is pushed on top of this panel.
            StopCoroutine(CurrentCoroutine);
            Debug.Log("验证成功");
            _facade.ShowMessage("验证成功");
            _uIManager.PushPanel(UIPanelType.ForgetAgainPanel);
        }
        else
        {
            _facade.ShowMessage("验证码错误");
            Debug.Log("验证码错误");
        }
    }
    private void OnClickInputCode()
    {
        // Clears the entry and refocuses the field so the code can be retyped from the first slot.
        InputField_ForgetCode.text = string.Empty;
        InputField_ForgetCode.Select();
        for (int i = 0; i < CodeText.childCount; i++)
        {
            CodeText.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
    }
    private void CountDownEnd()
    {
        btn_Time.interactable = true;
        Txt_Time.text = "再次发送";
    }
}
