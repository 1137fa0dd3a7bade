/*
 * Collects the phone number for password recovery and enables the send button once the text is at
 * least 11 characters long. On click, the number is cached in _facade.playManager.CachePhoneNumber
 * and sent through _facade.SendPhoneVerificationCode. If WhetherSend reports success,
 * ForgetCodePanel is pushed, and that panel reads the cached number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ForgetPasswordPanel : BasePanel
{
    #region 界面组件
    internal CanvasGroup group;
    internal InputField phoneInputField;
    internal Button GetForgetCode;
    internal Button btn_back;
    #endregion

    #region 私有变量，常量
    private const string head = "Img_Bg/";
    #endregion

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        phoneInputField = transform.Find(head + "InputField_ForgetPhoneNumber").GetComponent<InputField>();
        GetForgetCode = transform.Find(head + "Btn_GetForgetCode").GetComponent<Button>();
        btn_back = transform.Find(head + "Btn_Back").GetComponent<Button>();
        phoneInputField.onValueChanged.AddListener(a =>
        {
            // Only the character count is tested, so any 11 characters enable the button.
            GetForgetCode.interactable = phoneInputField.text.ToCharArray().Length >= 11 ? true : false;
        });
        GetForgetCode.onClick.AddListener(OnClickForgetCode);
        btn_back.onClick.AddListener(() => { _uIManager.PopPanel(); });
    }

    private void OnClickForgetCode()
    {
        Debug.Log("发送验证码");      
        WWWForm form = new WWWForm();
        form.AddField("uphone", phoneInputField.text);
        // The number is cached before the request so that ForgetCodePanel can show it and resend
        // to it.
        _facade.playManager.CachePhoneNumber =  phoneInputField.text;
        _facade.SendPhoneVerificationCode(form, 9714490,WhetherSend);
    }
    private void WhetherSend(bool isSend)
    {
        if (isSend)
        {
            Debug.Log("发送成功:"+_facade.playManager.CachePhoneNumber);
            _facade.ShowMessage("发送成功");
            // Pushed only after the send succeeds, so the next panel's countdown starts after a
            // code has gone out.
            _uIManager.PushPanel(UIPanelType.ForgetCodePanel);
        }
        else
        {
            Debug.Log("发送失败");
            _facade.ShowMessage("发送失败");
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The entry is emptied each time the panel opens.
        phoneInputField.text = string.Empty;
        phoneInputField.Select();
        transform.DOLocalMoveX(0, 0.2f).OnComplete(() => { group.blocksRaycasts = true; });
    }
    public override void OnPause()
    {
        base.OnPause();
        transform.DOLocalMoveX(1125f, 0.2f).OnComplete(() => { group.blocksRaycasts = false; });
    }
    public override void OnResume()
    {
        base.OnResume();
        transform.DOLocalMoveX(0, 0.2f).OnComplete(() => { group.blocksRaycasts = true; });
    }
    public override void OnExit()
    {
        base.OnExit();
        transform.DOLocalMoveX(1125f, 0.2f).OnComplete(() => { group.blocksRaycasts = false; });
    }


}
