/*
 * Shows the intro pages as grid cells inside a scroll view; the skip button under the "three" page
 * pushes the phone login panel. Entering hides the bar, and the stack hooks toggle the
 * CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;


public class LeadPanel : BasePanel
{
    internal CanvasGroup group;
    internal UnityEngine.UI.GridLayoutGroup gridLayout;
    internal Button btn_skip;
    int width, height;

    void Awake()
    {
        group = this.GetComponent<CanvasGroup>();
        gridLayout = transform.Find("Scroll View" + "/Viewport/Content").GetComponent<UnityEngine.UI.GridLayoutGroup>();
        btn_skip = transform.Find("Scroll View" + "/Viewport/Content/three/Btn_skip").GetComponent<Button>();
        btn_skip.onClick.AddListener(() =>
         {
             _uIManager.PushPanel(UIPanelType.PhoneLoginPanel);//进入登录
         });
    }
    void Start()
    {
        // Each cell is sized to the display resolution so one page fills the screen; a 1080x1920
        // display gives 1080x1920 cells.
        gridLayout.cellSize = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _facade.HideBar();
        group.alpha = 1f;
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        group.alpha = 0f;
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1f;
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0f;
        group.blocksRaycasts = false;
    }
}
