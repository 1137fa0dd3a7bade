using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;
using System.Net.NetworkInformation;

/// <summary>
/// Shows one nursing service package. On OnEnter, GetInitInfo parses jsondata, copies gid, price,
/// name and optional nid into Facade.homeManager, and fills the texts. It then fires three
/// requests: carousel images, contact phone and the newest review as a preview. A second "more
/// reviews" view slides in over the panel. It loads reviews through LoadingMoreEvaluation and fills
/// pooled items via Instantiate. It fetches the next page when the list is pulled past its bottom,
/// while iSQueryEvaluation keeps only one page request in flight.
/// </summary>
public class NursingInfoPanel : BasePanel {

    /// <summary>
    /// blocksRaycasts is switched only when a slide finishes, so the panel takes taps only after it
    /// is fully in.
    /// </summary>
    internal CanvasGroup group;
    internal ScrollRect NursingInfoScrollView;
    internal Button backBtn;//返回按钮
    internal Button BuyBtn;//购买按钮
    /******************护理服务信息******************/
    internal Text nursingNameText;//套餐名称
    internal Text PriceText;//价格
    internal GameObject EvaluationParent;
    internal Text AllEvaluationCount;//全部评论
    /*******************更多评论（start）********************/
    internal Button MoreEvaluationBtn;//更多评论按钮
    internal RawImage firstEvaluationheadImg;//评价头像
    internal Text firstEvaluationNametext;//评价用户名字
    internal Text firstEvaluationContent;//评价内容
    JsonData Evaluationjson;
    const string MoreEvaluationUrl = "user/order_evaluationsel";
    internal Transform MoreEvaluationPanel;
    /// <summary>
    /// Set when a page request starts and cleared shortly after its response by CountDownVisit.
    /// While set, further scroll events send no request.
    /// </summary>
    bool iSQueryEvaluation = false;
    internal Button BackmoreBtn;//更多评论回退按钮
    /// <summary>
    /// Set by opening the review list; scroll paging is ignored until then.
    /// </summary>
    bool AlsoMoreEvaluation = false;
    internal SmallPool MoreEvaluationPool;
    internal Transform MoreEvaluationParent;
    /// <summary>
    /// Number of reviews placed in the list, sent as limit for the next page and reset to 0 when
    /// the list is closed.
    /// </summary>
    int MoreEvaluationCount;
    internal ScrollRect MoreEvaluaScroll;
    /*******************更多评论（end）********************/
    /***************提示信息（start）********************/
    const string NursingUrl = "user/goods_typesel";
    internal Text DesInfoText;
    /***************提示信息（end）********************/
    /***************推广区域信息（start）********************/
    internal SmallPool PropagandaAreaPool;
    internal Transform PropagandaAreaParent;
    const string PropagandaAreaURL = "user/goods_carousel";
    /***************推广区域信息（end）********************/
    /***************电话号码（start）********************/
    internal Text PhoneNumText;
    internal Button telPhoneBtn;
    const string PhoneNumURL = "user/nursing_phone";
    /***************电话号码（end）********************/
    //会计规则
    internal Text ruleText;
    //和后端对应好的id
    string gid;
    //服务价格
    string money;
    //服务名称
    string gname;
    //服务简介
    string people;
    //会计规则
    string rule;

    //前缀
    const string head = "Img_Bg/NursingInfoScroll View/Viewport/Content/";
    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        // head ends with "/Viewport/Content/", which is 18 characters, so this finds
        // "Img_Bg/NursingInfoScroll View", the ScrollRect itself.
        NursingInfoScrollView = transform.Find(head.Substring(0,head.Length - 18)).GetComponent<ScrollRect>();
        PropagandaAreaPool = transform.Find(head + "PropagandaArea").GetComponent<SmallPool>();
        PropagandaAreaParent = PropagandaAreaPool.transform.Find("PropagandaScrollview/Viewport/Content");
        /***************电话号码（start）*****************/
        PhoneNumText = transform.Find(head+ "Contact number/phone/num").GetComponent<Text>();
        telPhoneBtn = transform.Find(head + "Contact number/handImg").GetComponent<Button>();
        telPhoneBtn.onClick.AddListener(()=>
        {
            // The number is cleared by the back button and set by InitPhoneNum, so nothing is
            // dialed before the phone response arrives.
            if (!string.IsNullOrEmpty(PhoneNumText.text))
            {
                Application.OpenURL("tel://" + PhoneNumText.text);
            }
        });
        /***************电话号码（end）*****************/
        /***********护理服务信息***********************/
        nursingNameText = transform.Find(head + "nursingName/Text").GetComponent<Text>();
        PriceText = transform.Find(head + "nursingName/Price").GetComponent<Text>();
        /***********护理服务信息***********************/
        /***********服务评论*******************/
        EvaluationParent = transform.Find(head + "Service evaluation").gameObject;
        AllEvaluationCount = transform.Find(head + "Service evaluation/TitleText").GetComponent<Text>();
        MoreEvaluationBtn = AllEvaluationCount.transform.Find("More").GetComponent<Button>();//更多评论按钮
        firstEvaluationheadImg = transform.Find(head + "Service evaluation/Evaluation/headmask/head").GetComponent<RawImage>();//评价头像
        firstEvaluationNametext = transform.Find(head + "Service evaluation/Evaluation/Name").GetComponent<Text>();//评价用户名字
        firstEvaluationContent = transform.Find(head + "Service evaluation/Evaluation/Text").GetComponent<Text>();//评价内容
        /*******************更多评论（start）********************/
        MoreEvaluationPanel = transform.Find("Img_Bg/evaluationScroll View");
        BackmoreBtn = MoreEvaluationPanel.Find("SearchTitle/Back").GetComponent<Button>();
        MoreEvaluationPool = MoreEvaluationPanel.GetComponent<SmallPool>();
        MoreEvaluationParent = MoreEvaluationPanel.Find("Scroll View/Viewport/Content");
        MoreEvaluaScroll = MoreEvaluationPanel.Find("Scroll View").GetComponent<ScrollRect>();
        // Opening the list requests from offset 0 and fills the list in the callback.
        // AlsoMoreEvaluation is set at once, before the response arrives.
        MoreEvaluationBtn.onClick.AddListener(() =>
        {
            MoreEvaluationPanel.DOLocalMoveX(0, 0.2f);
            LoadingMoreEvaluation(MoreEvaluationUrl, str =>
            {
                Debug.Log(str);
                Evaluationjson = JsonMapper.ToObject(str);
                // Errors are detected by searching the raw text for "error" after parsing, and
                // then msg is shown.
                if (str.Contains("error"))
                {
                    Facade.ShowMessage(Evaluationjson["msg"].ToString());
                    return;
                }
                // Here the count is set rather than added to, because this is the first page.
                MoreEvaluationCount = Instantiate(MoreEvaluationParent);
            });
            AlsoMoreEvaluation = true;
        });
        // Every list item goes back to the pool and the count returns to 0, so the next opening
        // starts fresh from offset 0.
        BackmoreBtn.onClick.AddListener(() =>
        {
            MoreEvaluationPanel.DOLocalMoveX(1125, 0.2f);
            for (int i = 0; i < MoreEvaluationParent.childCount; i++)
            {
                MoreEvaluationPool.RecycleObject(MoreEvaluationParent.GetChild(i).gameObject);
            }
            MoreEvaluationCount = 0;
        });
        MoreEvaluaScroll.onValueChanged.AddListener(vec2=>{
            UpdateScrollView(MoreEvaluaScroll);
        });
        /*******************更多评论（end）********************/
        /***********************提示信息（start）********************/
        DesInfoText = transform.Find(head + "DesInfo/introduceText").GetComponent<Text>();
        /***********************提示信息（end）********************/
        /*******************护理界面关闭按钮*******************/
        backBtn = transform.Find("Img_Bg/Title/Return").GetComponent<Button>();//返回按钮
        // Clearing the phone and hiding the review preview keeps stale data from showing on the
        // next entry before the new responses arrive.
        backBtn.onClick.AddListener(() =>
        {
            _uIManager.PopPanel();
            PhoneNumText.text = string.Empty;
            EvaluationParent.SetActive(false);
        });
        /*******************护理界面购买按钮*******************/
        BuyBtn = transform.Find("Img_Bg/Btnbg/Purchase service").GetComponent<Button>();//购买按钮
        BuyBtn.onClick.AddListener(() =>
        {
            _uIManager.PushPanel(UIPanelType.NursingOrderDetailsPanel);
        });
        /*******************会计规则*******************/
        ruleText = transform.Find("Img_Bg/NursingInfoScroll View/Viewport/Content/Accounting rules/Text").GetComponent<Text>();
    }
    /************获取基础的位置数据，和评论总数量字符串，会計規則字符串************/
    void GetInitInfo()
    {
        // Price is money times discount. For example, money 200 and discount 0.8 give "160", shown
        // as "160/天" and stored in homeManager.money.
        JsonData json = JsonMapper.ToObject(jsondata);
        gid = json["gid"].ToString();
        Facade.homeManager.gid = gid;
        money = (float.Parse(json["money"].ToString()) * float.Parse(json["discount"].ToString())).ToString();
        Facade.homeManager.money = money;
        people = json["people"].ToString();
        rule = json["rule"].ToString();
        gname = json["gname"].ToString();
        Facade.homeManager.gname = gname;
        // nid is optional. When absent, homeManager.nid keeps its earlier value, and the phone and
        // review requests below send that value.
        if(json.ContainsKey("nid") && json["nid"]!=null)
        Facade.homeManager.nid = json["nid"].ToString();
        DesInfoText.text = people + "\n(首次购买服务，提示首次评估免费)";
        nursingNameText.text = gname;
        PriceText.text = money + "/天";
        ruleText.text = rule;
        // These run after gid and nid are stored, because their forms read those values.
        InitPropagandaArea();
        InitPhoneNum();
        // Offset 0 fetches the newest review for the preview. The name and text are set inside the
        // image callback, so they appear only after the avatar downloads.
        LoadingMoreEvaluation(MoreEvaluationUrl, str =>
        {
            Evaluationjson = JsonMapper.ToObject(str);
            if (str.Contains("error"))
            {
                Debug.LogError(Evaluationjson["msg"].ToString());
                EvaluationParent.SetActive(false);
                return;
            }
            EvaluationParent.SetActive(true);
            // Only the first review (index 0) feeds the preview.
            string evaluation = Evaluationjson["data"][0]["evaluation"].ToString();
            string pname = Evaluationjson["data"][0]["pname"].ToString();
            Facade.NetWorkAccessTexture(Evaluationjson["data"][0]["head_portrait"].ToString(), tex =>
            {
                firstEvaluationheadImg.texture = tex;
                firstEvaluationNametext.text = pname;
                firstEvaluationContent.text = evaluation;
            });
            Facade.HideLoading();
        }, 0);
    }
    /// <summary>
    /// Invoked once per non-empty carousel load, after the last image item is set up.
    /// </summary>
    public static Action PropagandaImgCallback;
    /*加载推广区域信息*/
    void InitPropagandaArea()
    {
        WWWForm form = new WWWForm();
        form.AddField("gid", gid);
        form.AddField("type", "user");
        form.AddField("typeid", _facade.playManager.typeID);
        Facade.OnNetworkAccess(PropagandaAreaURL, form, str => 
        {
            Debug.Log(str);
            JsonData json = JsonMapper.ToObject(str);
            // Existing carousel items are recycled first, so re-entering the panel does not stack
            // duplicates.
            for (int i = 0; i < PropagandaAreaParent.childCount; i++)
            {
                PropagandaAreaPool.RecycleObject(PropagandaAreaParent.GetChild(i).gameObject);
            }
            // A failed or empty response leaves the carousel empty and skips the callback.
            if (str.Contains("success") && json["data"].Count != 0)
            {
                for(int i = 0; i < json["data"].Count; i++)
                {
                    GameObject prb = PropagandaAreaPool.GetObject();
                    prb.SetActive(true);
                    prb.transform.SetParent(PropagandaAreaParent,false);
                    LoadTexture lt = prb.GetComponent<LoadTexture>();
                    lt.SetTexture(json["data"][i]["img"].ToString());
                    Facade.HideLoading();
                    if (i == json["data"].Count - 1)
                    {
                        PropagandaImgCallback();
                    }
                }
            }
        },true);
    }
    /*加载电话号码数据*/
    void InitPhoneNum()
    {
        WWWForm form = new WWWForm();
        form.AddField("nid", Facade.homeManager.nid);
        form.AddField("type", "user");
        form.AddField("typeid", _facade.playManager.typeID);
        Facade.OnNetworkAccess(PhoneNumURL, form,str=> 
        {
            Debug.Log(str);
            JsonData json = JsonMapper.ToObject(str);
            // The phone text changes only on success, so it stays empty after a failure.
            if (str.Contains("success") && json["data"] != null)
            {
                PhoneNumText.text = json["data"].ToString();
                
            }
            Facade.HideLoading();
        }, false);
    }
    /* Updates the scroll view.*/
    void UpdateScrollView(ScrollRect scrollRect)
    {
        float normalizedPos = scrollRect.verticalNormalizedPosition;
        // A value below 0 means the content was pulled past its bottom edge. For example, -0.05
        // triggers a load only if the list is open and no request is running.
        if (normalizedPos < 0 && !iSQueryEvaluation && AlsoMoreEvaluation)
        {
            iSQueryEvaluation = true;
            LoadingMoreEvaluation(MoreEvaluationUrl, str =>
            {
                if (judgeJsonData(str))
                {
                    Debug.Log("刷新更多评论");
                    // Instantiate returns how many items it added. With 10 shown and a page of 5,
                    // the next request sends limit 15.
                    int MoreEvaluationLen = Instantiate(MoreEvaluationParent);
                    MoreEvaluationCount += MoreEvaluationLen;
                }
                // Called on both success and error, so the guard is always released.
                CountDownVisit();
            },MoreEvaluationCount);
        }
    }
    /*Instantiate the specified pos.*/
    int Instantiate(Transform pos)
    {
        if(Evaluationjson["data"].Count>0)
        for (int i = 0; i < Evaluationjson["data"].Count; i++)
        {
                Debug.Log(Evaluationjson["data"][i]["evaluation"].ToString());
                GameObject prefabs = MoreEvaluationPool.GetObject();
                prefabs.SetActive(true);
                EvaluationPrefabs Evaluation = prefabs.GetComponent<EvaluationPrefabs>();
                prefabs.transform.SetParent(pos, false);
                //形参变量
                string evaluation = Evaluationjson["data"][i]["evaluation"].ToString();
                string creattime = Evaluationjson["data"][i]["evaluation_time"].ToString();
                string pname = Evaluationjson["data"][i]["pname"].ToString();
                string aname = Evaluationjson["data"][i]["aname"].ToString();
                Facade.NetWorkAccessTexture(Evaluationjson["data"][i]["head_portrait"].ToString(),tex=>
                {
                    Evaluation.SetContent(evaluation, creattime, pname, aname, tex);
                });
                Facade.HideLoading();
        }
        else
        {
            Facade.ShowMessage("人家库存到底了");
        }
        Facade.HideLoading();
        return Evaluationjson["data"].Count;
    }
    /*Judges the json data.*/
    bool judgeJsonData(string json)
    {
        Evaluationjson = JsonMapper.ToObject(json);
        Debug.Log(json);
        if (json.Contains("error"))
        {
            Facade.ShowMessage(Evaluationjson["msg"].ToString());
            return false;
        }
        return true;
    }
    /* Counts down visit.*/
    void CountDownVisit()
    {
        // Starts Facade.CountDown with 0.2 and a final callback that clears iSQueryEvaluation, so
        // the next page can only be requested after that.
        if (iSQueryEvaluation)
            StartCoroutine(Facade.CountDown(0.2f,null,null,null,()=> {
                iSQueryEvaluation = false;
            },0,0));
    }
    /*Loadings the more evaluation.*/
    public void LoadingMoreEvaluation(string url, UnityAction<string> jsoncallback = null, int limit = 0)
    {
        WWWForm form = new WWWForm();
        // limit is sent as given; callers pass 0 for the full list and the preview, and the
        // shown count for paging.
        form.AddField("limit", limit);
        // homeManager.nid is the one set by GetInitInfo, so reviews follow the package last
        // entered.
        form.AddField("nid", Facade.homeManager.nid);
        form.AddField("type", "user");
        form.AddField("typeid", Facade.playManager.typeID);
        Facade.OnNetworkAccess(url, form, jsoncallback, true);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        GetInitInfo();
        // Scrolls the content back to the top each time the panel opens.
        NursingInfoScrollView.content.localPosition = Vector3.zero;
        transform.DOLocalMoveX(0, 0.3f).OnComplete(() => group.blocksRaycasts = true);
    }

    public override void OnPause()
    {
        base.OnPause();
        NursingInfoScrollView.content.localPosition = Vector3.zero;
        // The scroll position is also reset when another panel covers this one.
        transform.DOLocalMoveX(1125, 0.3f).OnComplete(() => group.blocksRaycasts = false);
    }

    public override void OnResume()
    {
        base.OnResume();
        transform.DOLocalMoveX(0, 0.3f).OnComplete(() => group.blocksRaycasts = true);
    }

    public override void OnExit()
    {
        base.OnExit();
        transform.DOLocalMoveX(1125, 0.3f).OnComplete(() => group.blocksRaycasts = false);
    }
}
