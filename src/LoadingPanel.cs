/*
 * Loading overlay that registers itself with the UI manager on entering; LoadingShow and
 * LoadingHide toggle its visibility and input blocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : BasePanel
{

    internal Text progress_text;
    internal CanvasGroup group;
    internal const string head = "Img_Bg/";
    void Awake()
    {
        group = this.GetComponent<CanvasGroup>();
        progress_text = transform.Find(head + "progress_text").GetComponent<Text>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _uIManager.InitLoadingPanel(this);
    }

    public void LoadingShow()
    {
        // Moving to the last sibling draws it above the other panels under the same parent.
        transform.SetAsLastSibling();
        group.alpha = 1f;
        group.blocksRaycasts = true;
    }

    public void LoadingHide()
    {
        group.alpha = 0f;
        group.blocksRaycasts = false;
    }
}
