/*
 * Manages the app's screens as a stack of panels. PushPanel pauses the current top panel, gets or
 * creates the requested one, hands it any data, calls OnEnter and pushes it. PopPanel exits the
 * top panel and resumes the one below it. Panels are built on first use from prefab paths that the
 * constructor reads from the UIPanelType JSON resource, are parented under the Canvas and are
 * cached by type, so each type has at most one instance. It also forwards messages and loading
 * show/hide to the panels registered through the Init* methods.
 */
using MLSpace;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class UIManager : BaseManager
{
    public UIPanelType CurrentPanel;//当前Panel

    public Transform canvasTransform;
    private Dictionary<UIPanelType, string> panelPathDict;//存储所有面板Prefab的路径
    private Dictionary<UIPanelType, BasePanel> panelDict;//保存所有实例化面板的游戏物体身上的BasePanel组件

    /// <summary>
    /// The top entry is the current panel; pushing a type twice puts the same instance on the stack
    /// twice, because GetPanel returns the cached instance.
    /// </summary>
    private Stack<BasePanel> panelStack;
    internal LoadingPanel loadingPanel;

    internal DialoguePanel  dialoguePanel;

    MessagePanel messagePanel;

    public UIManager(GameFacade facade) : base(facade)
    {
        ParseUIPanelTypeJson();

    }

    /// <summary>
    /// Looks up the object named Canvas only while canvasTransform is null, then reuses it.
    /// </summary>
    private Transform CanvasTransform
    {
        get
        {
            if (canvasTransform == null)
                canvasTransform = GameObject.Find("Canvas").transform;
            return canvasTransform;
        }
    }

    public override void OnInit()
    {
        base.OnInit();

        PushPanel(UIPanelType.MessagePanel);
        PushPanel(UIPanelType.LoadingPanel);
        // The "first" key records that the app has run before: without it LeadPanel is shown and
        // the key is set, so later launches open PhoneLoginPanel.
        if (PlayerPrefs.HasKey("first"))
        {
            PushPanel(UIPanelType.PhoneLoginPanel);
        }
        else
        {
            PushPanel(UIPanelType.LeadPanel);
            PlayerPrefs.SetString("first", "first");

        }
    }
    
    /// <summary>
    /// 打开新页面
    /// </summary>
    /// <param name="panelType"></param>
    /// <param name="OnPause"></param>
    public void PushPanel(UIPanelType panelType, string jsondata = null, OrderInfo orderInfo = null, UnityAction ConfirmPanel_action = null, string ConfirmPanelTips = null, bool OnPause = true, UnityAction ConfirmCancelPanel_action = null)
    {
        // Created lazily so that pushing works whichever of PushPanel and PopPanel runs first.
        if (panelStack == null)
            panelStack = new Stack<BasePanel>();
        //判断一下栈里面是否有页面
        if (panelStack.Count > 0)
        {
            BasePanel topPanel = panelStack.Peek();
            // With OnPause false, the old top panel is not paused while the new one opens over it.
            if (OnPause == true)
            {
                topPanel.OnPause();
            }
        }
        CurrentPanel = panelType;
        //打开新的页面
        BasePanel panel = GetPanel(panelType);
        if (jsondata != null)
        {
            panel.SetJsonData(jsondata);
        }
        if (orderInfo != null)
        {
            panel.SetOrderInfo(orderInfo);
        }
        // Confirm info is applied only when both the action and the tips are given; the cancel
        // action may be null.
        if (ConfirmPanel_action != null && ConfirmPanelTips != null)
        {
            panel.SetConfirmPanelInfo(ConfirmPanelTips,ConfirmPanel_action, ConfirmCancelPanel_action);

        }

        // OnEnter runs after the data setters, so the panel already has its data when it opens.
        panel.OnEnter();
        panelStack.Push(panel);//再把新的页面压入栈中
    }

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void PopPanel()
    {

        if (panelStack == null)
            panelStack = new Stack<BasePanel>();

        if (panelStack.Count <= 0)
        {
            Debug.Log("站里面为0");
                 return;
        }    
        //关闭栈顶页面的显示
        BasePanel topPanel = panelStack.Peek();

        // A top panel whose GameObject name contains any of these strings is never popped, so back
        // navigation stops at these base panels.
        if (topPanel.name.Contains("HomePanel")|| topPanel.name.Contains("DialoguePanel") || topPanel.name.Contains("UserInfoPanel")
            || topPanel.name.Contains("OrderPanel") || topPanel.name.Contains("LeadPanel") || topPanel.name.Contains("LoadingPanel")||
            topPanel.name.Contains("MessagePanel"))
            return;
        //从栈中取出来
        BasePanel panel = panelStack.Pop();

        panel.OnExit();
        // If the stack is now empty, there is no panel to resume.
        if (panelStack.Count <= 0)
        {
            Debug.Log("站里面为0");
            return;
        }
        //判断一下栈里面是否有页面
        BasePanel newTopPanel = panelStack.Peek();
        newTopPanel.OnResume();
    }

    /// <summary>
    /// 得到Panel
    /// </summary>
    /// <param name="panelType"></param>
    public BasePanel GetPanel(UIPanelType panelType)
    {
        if (panelDict == null)
            panelDict = new Dictionary<UIPanelType, BasePanel>();
        //首先看一下这个页面是否已经记录在了panelDict中
        BasePanel panel = panelDict.TryGet(panelType);
        if (panel == null)
        {
            //就加载这个页面放到panelDict中去
            string path = panelPathDict.TryGet(panelType);
            //实例化页面预设体
            GameObject instPanel = Object.Instantiate(Resources.Load(path)) as GameObject;
            // worldPositionStays false keeps the prefab's local layout once it is placed under the
            // canvas.
            instPanel.transform.SetParent(CanvasTransform, false);

            // Facade and uIManager are injected before the panel is cached and before its first
            // OnEnter.
            instPanel.GetComponent<BasePanel>().Facade = facade;
            instPanel.GetComponent<BasePanel>().uIManager = this;
            panelDict.Add(panelType, instPanel.GetComponent<BasePanel>());
            return instPanel.GetComponent<BasePanel>();
        }
        else
        {
            return panel;

        }
    }

    public void InitMessagePanel(MessagePanel messagePanel)
    {
        this.messagePanel = messagePanel;
        
    }

    public void ShowMessage(string str)
    {
        // Requires InitMessagePanel to have run first; ShowLoading and HideLoading instead check
        // for null.
        messagePanel.ShowMessage(str);
    }

    /// <summary>
    /// 初始化loadingPanel;
    /// </summary>
    /// <param name="loadingPanel"></param>
    public void InitLoadingPanel(LoadingPanel loadingPanel)
    {
        this.loadingPanel = loadingPanel;
    }


    public void InitDialoguePanel(DialoguePanel dialoguePanel)
    {
        this.dialoguePanel = dialoguePanel;
    }

    public void ShowLoading()
    {
        if (loadingPanel== null)
        {
            Debug.Log("无法显示loading");
            return;
        }
        loadingPanel.LoadingShow();
    }
    public void HideLoading()
    {
        if (loadingPanel == null)
        {
            return;
        }
        loadingPanel.LoadingHide();
    }

    #region 解析Json数据
    private void ParseUIPanelTypeJson()
    {
        panelPathDict = new Dictionary<UIPanelType, string>();
        // Reads Resources/UIPanelType; each entry's panelType is filled in by
        // UIPanelInfo.OnAfterDeserialize, and a duplicate type makes Dictionary.Add throw.
        TextAsset textAsset = Resources.Load<TextAsset>("UIPanelType");
        UIPanelTypeJson jsonObject = JsonUtility.FromJson<UIPanelTypeJson>(textAsset.text);

        foreach (UIPanelInfo info in jsonObject.infoList)
        {
            panelPathDict.Add(info.panelType, info.path);
        }
    }
    /// <summary>
    /// JsonUtility needs an object at the top level, so the list is wrapped in this class.
    /// </summary>
    [System.Serializable]
    class UIPanelTypeJson
    {
        public List<UIPanelInfo> infoList;
    }
    #endregion

}
