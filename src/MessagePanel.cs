using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class MessagePanel: BasePanel
{
    internal Button imgBg;
    RectTransform img_Bg;
    Text text;
    string message;
    bool isShow;
    float hideY;

    [SerializeField,Range(0,2)]
    float showTime=0.5f;

    void Awake()
    {
        text = transform.Find("img_Bg/Text").GetComponent<Text>();
        img_Bg = transform.Find("img_Bg").GetComponent<RectTransform>();
        imgBg = img_Bg.GetComponent<Button>();
        imgBg.onClick.AddListener(Hide);
    }
    /// <summary>
    /// ShowMessageSync only stores the text, and Update shows it on the next frame on the main
    /// thread. Taking and clearing message in one step makes it show once.
    /// </summary>
    void Update()
    {
        if (!string.IsNullOrEmpty(message))
        {
            ShowMessage(System.Threading.Interlocked.Exchange(ref message, string.Empty));
        }
    }
    public override void OnEnter()
    {
        base.OnEnter();
        gameObject.SetActive(true);
        text.enabled = false;
        _uIManager.InitMessagePanel(this);
    }
    /// <summary>
    /// 同步显示消息
    /// </summary>
    public void ShowMessageSync(string msg)
    {
        message = msg;
    }
    /// <summary>
    /// 展示消息
    /// </summary>
    /// <param name="msg"></param>
    public void ShowMessage(string msg)
    {
        // A message that arrives while another is showing is dropped, not queued.
        if (isShow)
            return;
        isShow = true;
        // Kills only this panel's tweens, so a half-finished slide does not fight the new one.
        img_Bg.DOKill();
        Invoke("Delayed", 0.2f);
        text.CrossFadeAlpha(1, .2f, false);
        text.text = msg;
        text.enabled = true;
        // Slides down by one panel height and then waits showTime seconds before hiding. Hide
        // slides back to hideY, where this slide starts.
        hideY = img_Bg.localPosition.y;
        img_Bg.DOLocalMoveY(img_Bg.localPosition.y - img_Bg.rect.height, 0.5f, true).OnComplete(() => 
        {
            Invoke("Hide", showTime);    
        });
    }
    void Delayed()
    {
        this.transform.SetAsLastSibling();
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    void Hide()
    {
        // Hide can be reached both by tap and by the timer, so the pending timer is cancelled to
        // avoid a second slide, and a running slide is stopped so its end schedules no Hide.
        CancelInvoke("Hide");
        img_Bg.DOKill();
        text.CrossFadeAlpha(0, .5f, false);
        img_Bg.DOLocalMoveY(hideY, 0.5f).OnComplete(() => 
        { 
            // isShow is cleared only after the slide-back ends, so messages shown during the 0.5 s
            // hide are dropped.
            isShow = false;
        });
        Facade.HideLoading();
    }
}
