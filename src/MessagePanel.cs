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

    [SerializeField,Range(0,2)]
    float showTime=0.5f;

    void Awake()
    {
        text = transform.Find("img_Bg/Text").GetComponent<Text>();
        img_Bg = transform.Find("img_Bg").GetComponent<RectTransform>();
        imgBg = img_Bg.GetComponent<Button>();
        imgBg.onClick.AddListener(new UnityAction(Hide));
    }
    /// <summary>
    /// ShowMessageSync only stores the text, and Update shows it on the next frame on the main
    /// thread. Clearing message afterwards makes it show once.
    /// </summary>
    void Update()
    {
        if (!string.IsNullOrEmpty(message))
        {
            ShowMessage(message);
            message = string.Empty;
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
    public void ShowMessageSync(string mag)
    {
        message = mag;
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
        // Kills every DOTween tween in the app, not just this panel's, so a half-finished slide
        // does not fight the new one.
        DOTween.Clear(false);
        Invoke("Delayed", 0.2f);
        text.CrossFadeAlpha(1, .2f, false);
        text.text = msg;
        text.enabled = true;
        // Slides down by one panel height and then waits showTime seconds before hiding. Hide
        // slides back up by the same height, so the position is restored only if the two moves
        // pair up.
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
        // avoid a second slide.
        CancelInvoke("Hide");
        text.CrossFadeAlpha(0, .5f, false);
        img_Bg.DOLocalMoveY(img_Bg.localPosition.y + img_Bg.rect.height, 0.5f).OnComplete(() => 
        { 
            // isShow is cleared only after the slide-back ends, so messages shown during the 0.5 s
            // hide are dropped.
            isShow = false;
        });
        Facade.HideLoading();
    }
}
