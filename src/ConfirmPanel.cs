/*
 * Confirmation dialog that shows the ConfirmPanelTips text and runs a confirm or cancel callback,
 * then pops itself from the UI manager. Its four lifecycle hooks animate scale over 0.2 seconds
 * and switch visibility and input on the CanvasGroup.
 */
using DG.Tweening;
using JsonStruct;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ConfirmPanel : BasePanel
{
    internal CanvasGroup group;

    internal Button CancelBtn;
    internal Button ConfirmBtn;

    internal Text tipsMessageText;

    const string head = "Img_Bg/";
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();

        // The cancel button is the Button on the panel's own object, not a child under Img_Bg.
        CancelBtn = GetComponent<Button>();
        ConfirmBtn = transform.Find(head + "confirmBtn").GetComponent<Button>();
        tipsMessageText = transform.Find(head + "TipsMessage").GetComponent<Text>();

        CancelBtn.onClick.AddListener(() =>
        {
            ConfirmCancelPanel_action?.Invoke();
            _uIManager.PopPanel();
        });

        ConfirmBtn.onClick.AddListener(() =>
        {
            ConfirmPanel_action();
            _uIManager.PopPanel();
        });
    }
    void SetConfirmPanel()
    {
        // The text is refreshed on each OnEnter, so the tips must be set before the panel is
        // pushed.
        tipsMessageText.text = ConfirmPanelTips;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        SetConfirmPanel();
        // Only the scale animates; alpha and raycast blocking change at once.
        transform.DOScale(1, 0.2f);
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        transform.DOScale(0, 0.2f);
        group.alpha = 0;
        // With raycasts off, the hidden panel no longer takes clicks.
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        transform.DOScale(1, 0.2f);
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        transform.DOScale(0, 0.2f);
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
}
