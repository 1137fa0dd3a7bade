/*
 * Shows nursing goods in seven service categories, with one tab toggle per category above a scroll
 * view that holds a title object and an item list for each. Awake looks up every toggle, label and
 * title/list pair by hierarchy path and attaches one handler per toggle. Turning a toggle on
 * returns that category's items to the pool, shows only its title and list, turns its label pink,
 * and requests the category's goods by gtid. The response callback takes items from the pool and
 * parents each one under the list that matches the gtid in that entry. OnEnter calls Init so
 * Recommend is the selected tab, then slides the panel in; OnPause and OnExit slide it out.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ServiceTypePanel : BasePanel
{
    /// <summary>
    /// Label colour for the selected category; every other label is set to black.
    /// </summary>
    private Color pink = new Color(1, 0.42352942f, 0.3764706f);
    private Color black = new Color(0, 0, 0);
    /// <summary>
    /// Supplies the goods item objects; the toggle handlers and the return button hand them back
    /// before a list is refilled or the panel closes.
    /// </summary>
    internal SmallPool nuringGoodsItemPool;
    internal CanvasGroup group;
    /// <summary>
    /// Path prefix under this panel for the seven category toggles.
    /// </summary>
    const string Togglehead = "selectType/Viewport/Content/";
    internal Toggle RecommendBtn;
    internal Toggle HomeNuringBtn;
    internal Toggle ActivityNursingBtn;
    internal Toggle RehabilitationguidanceBtn;
    internal Toggle HomebathBtn;
    internal Toggle physiotherapyBtn;
    internal Toggle ValueaddedserviceBtn;
    internal Text RecommendNuringText;
    internal Text HomeNuringText;
    internal Text ActivityNursingText;
    internal Text RehabilitationguidanceText;
    internal Text HomebathText;
    internal Text physiotherapyText;
    internal Text ValueaddedserviceText;
    /// <summary>
    /// Path prefix for the scroll view content. The title and item list objects are direct
    /// children, and ShowNuringList matches them by their exact names.
    /// </summary>
    const string scrollViewHead = "NuringTypeScroll View/Viewport/Content/";
    internal Transform NuringTypeScrollParent;
    internal GameObject RecommendObjtitle;
    internal GameObject RecommendObjList;
    internal GameObject HomeNuringObjtitle;
    internal GameObject HomeNuringObjList;
    internal GameObject ActivityNursingObjtitle;
    internal GameObject ActivityNursingObjList;
    internal GameObject RehabilitationguidanceObjtitle;
    internal GameObject RehabilitationguidanceObjList;
    internal GameObject HomebathObjtitle;
    internal GameObject HomebathObjList;
    internal GameObject physiotherapyObjtitle;
    internal GameObject physiotherapyObjList;
    internal GameObject ValueaddedserviceObjtitle;
    internal GameObject ValueaddedserviceObjList;
    internal Button ReturnBtn;
    const string goodsTypesURL = "user/goods_typesel";
    /// <summary>
    /// Holds the most recently parsed goods response.
    /// </summary>
    private JsonData js;
    private static Dictionary<string, int> qp;
    /// <summary>
    /// Every direct child of the scroll view content, recorded once in Awake and used by
    /// ShowNuringList to hide or show sections.
    /// </summary>
    private List<GameObject> nuringList = new List<GameObject>();
    private void Awake()
    {
        // Each slide transition changes blocksRaycasts on this group, so input is enabled or
        // disabled only once a tween ends.
        group = GetComponent<CanvasGroup>();
        nuringGoodsItemPool = GetComponent<SmallPool>();
        // Each path must exist exactly as written. Find returns null otherwise, and the
        // GetComponent call then throws during Awake.
        RecommendBtn = transform.Find(Togglehead + "Recommend").GetComponent<Toggle>();
        HomeNuringBtn = transform.Find(Togglehead + "Home care").GetComponent<Toggle>();
        ActivityNursingBtn = transform.Find(Togglehead + "Activity nursing").GetComponent<Toggle>();
        RehabilitationguidanceBtn = transform.Find(Togglehead + "Rehabilitation guidance").GetComponent<Toggle>();
        HomebathBtn = transform.Find(Togglehead + "Home bath").GetComponent<Toggle>();
        physiotherapyBtn = transform.Find(Togglehead + "physiotherapy").GetComponent<Toggle>();
        ValueaddedserviceBtn = transform.Find(Togglehead + "Value added service").GetComponent<Toggle>();

        // Each label is the first Text found on or under its toggle, and ChangeNuringTextColor
        // recolours it.
        RecommendNuringText = RecommendBtn.GetComponentInChildren<Text>();
        HomeNuringText = HomeNuringBtn.GetComponentInChildren<Text>();
        ActivityNursingText = ActivityNursingBtn.GetComponentInChildren<Text>();
        RehabilitationguidanceText = RehabilitationguidanceBtn.GetComponentInChildren<Text>();
        HomebathText = HomebathBtn.GetComponentInChildren<Text>();
        physiotherapyText = physiotherapyBtn.GetComponentInChildren<Text>();
        ValueaddedserviceText = ValueaddedserviceBtn.GetComponentInChildren<Text>();

        NuringTypeScrollParent = transform.Find(scrollViewHead);
        RecommendObjtitle = transform.Find(scrollViewHead + "Recommend title").gameObject;
        RecommendObjList = transform.Find(scrollViewHead + "Recommend Itemlist").gameObject;
        HomeNuringObjtitle = transform.Find(scrollViewHead + "Home nuring title").gameObject;
        HomeNuringObjList = transform.Find(scrollViewHead + "Home nuring Itemlist").gameObject;
        ActivityNursingObjtitle = transform.Find(scrollViewHead + "Activity nursing title").gameObject;
        ActivityNursingObjList = transform.Find(scrollViewHead + "Activity nursing Itemlist").gameObject;
        RehabilitationguidanceObjtitle = transform.Find(scrollViewHead + "Rehabilitation guidance title").gameObject;
        RehabilitationguidanceObjList = transform.Find(scrollViewHead + "Rehabilitation guidance Itemlist").gameObject;
        HomebathObjtitle = transform.Find(scrollViewHead + "Home bath title").gameObject;
        HomebathObjList = transform.Find(scrollViewHead + "Home bath Itemlist").gameObject;
        physiotherapyObjtitle = transform.Find(scrollViewHead + "physiotherapy title").gameObject;
        physiotherapyObjList = transform.Find(scrollViewHead + "physiotherapy Itemlist").gameObject;
        ValueaddedserviceObjtitle = transform.Find(scrollViewHead + "Value added service title").gameObject;
        ValueaddedserviceObjList = transform.Find(scrollViewHead + "Value added service Itemlist").gameObject;
        // Takes a snapshot of the content's children at Awake. Children added later are not shown
        // or hidden by ShowNuringList.
        for (int i = 0; i < NuringTypeScrollParent.childCount; i++)
        {
            nuringList.Add(NuringTypeScrollParent.GetChild(i).gameObject);
        }
        ReturnBtn = transform.Find("TitleBg/Return").GetComponent<Button>();
        // The return button hands the items under the Recommend list back to the pool, then pops
        // this panel off the UI manager's stack.
        ReturnBtn.onClick.AddListener(() =>
        {
            for (int i = 0; i < RecommendObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(RecommendObjList.transform.GetChild(i).gameObject);
            }
            _facade.uIManager.PopPanel();
        });
        // onValueChanged also fires with false when a toggle turns off, and each handler ignores
        // that case, so only the toggle turning on triggers a reload.
        RecommendBtn.onValueChanged.AddListener(RecommendNuringToggle);
        ActivityNursingBtn.onValueChanged.AddListener(ActivityNursingToggle);
        HomeNuringBtn.onValueChanged.AddListener(HomeNuringToggle);
        RehabilitationguidanceBtn.onValueChanged.AddListener(RehabilitationguidanceToggle);
        HomebathBtn.onValueChanged.AddListener(HomebathToggle);
        physiotherapyBtn.onValueChanged.AddListener(PhysiotherapyBtnToggle);
        ValueaddedserviceBtn.onValueChanged.AddListener(ValueaddedserviceToggle);
    }
    private void Init()
    {
        // Turns off the other six toggles first, so that afterwards Recommend is the only toggle
        // this method leaves on.
        ActivityNursingBtn.isOn = false;
        HomeNuringBtn.isOn = false;
        RehabilitationguidanceBtn.isOn = false;
        HomebathBtn.isOn = false;
        physiotherapyBtn.isOn = false;
        ValueaddedserviceBtn.isOn = false;
        // When Recommend is already on, its handler is called directly: setting isOn to a value it
        // already holds would not fire onValueChanged, so the list would not reload on a second
        // entry. Otherwise turning it on fires the handler.
        if (RecommendBtn.isOn)
            RecommendNuringToggle(true);
        else
            RecommendBtn.isOn = true;
    }

    /// <summary>
    /// Sets all seven labels to black, then pinks the one passed in, so exactly one label is
    /// highlighted after each call.
    /// </summary>
    private void ChangeNuringTextColor(Text pinkText)
    {
        RecommendNuringText.color = black;
        HomeNuringText.color = black;
        ActivityNursingText.color = black;
        RehabilitationguidanceText.color = black;
        HomebathText.color = black;
        physiotherapyText.color = black;
        ValueaddedserviceText.color = black;
        pinkText.color = pink;
    }
    /// <summary>
    /// Every category handler follows the same order. It empties its list into the pool first, so
    /// the items from the request sent next do not add to leftovers from an earlier visit. It then
    /// shows its section and sends the request. Recommend uses gtid "1".
    /// </summary>
    private void RecommendNuringToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < RecommendObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(RecommendObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Recommend title", "Recommend Itemlist");
            ChangeNuringTextColor(RecommendNuringText);
            GetGoodstypes("1");
        }
    }
    /// <summary>
    /// Activity nursing uses gtid "3", which GetAllGoods maps back to ActivityNursingObjList.
    /// </summary>
    private void ActivityNursingToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < ActivityNursingObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(ActivityNursingObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Activity nursing title", "Activity nursing Itemlist");
            ChangeNuringTextColor(ActivityNursingText);
            GetGoodstypes("3");
        }
    }
    /// <summary>
    /// Home nursing uses gtid "2".
    /// </summary>
    private void HomeNuringToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < HomeNuringObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(HomeNuringObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Home nuring title", "Home nuring Itemlist");
            ChangeNuringTextColor(HomeNuringText);
            GetGoodstypes("2");
        }
    }
    /// <summary>
    /// Rehabilitation guidance uses gtid "4".
    /// </summary>
    private void RehabilitationguidanceToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < RehabilitationguidanceObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(RehabilitationguidanceObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Rehabilitation guidance title", "Rehabilitation guidance Itemlist");
            ChangeNuringTextColor(RehabilitationguidanceText);
            GetGoodstypes("4");
        }
    }
    /// <summary>
    /// Home bath uses gtid "5".
    /// </summary>
    private void HomebathToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < HomebathObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(HomebathObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Home bath title", "Home bath Itemlist");
            ChangeNuringTextColor(HomebathText);
            GetGoodstypes("5");
        }
    }
    /// <summary>
    /// Physiotherapy uses gtid "6".
    /// </summary>
    private void PhysiotherapyBtnToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < physiotherapyObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(physiotherapyObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("physiotherapy title", "physiotherapy Itemlist");
            ChangeNuringTextColor(physiotherapyText);
            GetGoodstypes("6");
        }
    }
    /// <summary>
    /// Value added service uses gtid "7", the highest value GetAllGoods handles.
    /// </summary>
    private void ValueaddedserviceToggle(bool ison)
    {
        if (ison == true)
        {
            for (int i = 0; i < ValueaddedserviceObjList.transform.childCount; i++)
            {
                nuringGoodsItemPool.RecycleObject(ValueaddedserviceObjList.transform.GetChild(i).gameObject);
            }
            ShowNuringList("Value added service title", "Value added service Itemlist");
            ChangeNuringTextColor(ValueaddedserviceText);
            GetGoodstypes("7");
        }
    }
    /// <summary>
    /// Deactivates every recorded child, then reactivates only those whose name equals the title or
    /// list name. If neither name matches, the whole scroll content stays hidden.
    /// </summary>
    private void ShowNuringList(string title, string itemList)
    {
        for (int i = 0; i < nuringList.Count; i++)
        {
            nuringList[i].SetActive(false);
            if (nuringList[i].name == title || nuringList[i].name == itemList)
            {
                nuringList[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Response callback for GetGoodstypes. It parses the JSON and walks the "data" array, taking
    /// one pooled item per entry. An empty array adds nothing.
    /// </summary>
    private void GetAllGoods(string res)
    {
        js = JsonMapper.ToObject(res);
        for (int i = 0; i < js["data"].Count; i++)
        {
            GameObject goodsObj = nuringGoodsItemPool.GetObject();
            goodsObj.SetActive(true);
            // The parent comes from each entry's own gtid, not from the toggle that sent the
            // request. For example, an entry with gtid "3" goes under the Activity nursing list. A
            // gtid outside "1" to "7" leaves the item active under whatever parent the pool gave
            // it, and it is still initialised.
            switch (js["data"][i]["gtid"].ToString())
            {
                case "1":
                    // Passing false keeps the item's local position, rotation and scale, so the
                    // list's layout places it instead of its previous world position.
                    goodsObj.transform.SetParent(RecommendObjList.transform, false);
                    break;
                case "2":
                    goodsObj.transform.SetParent(HomeNuringObjList.transform, false);
                    break;
                case "3":
                    goodsObj.transform.SetParent(ActivityNursingObjList.transform, false);
                    break;
                case "4":
                    goodsObj.transform.SetParent(RehabilitationguidanceObjList.transform, false);
                    break;
                case "5":
                    goodsObj.transform.SetParent(HomebathObjList.transform, false);
                    break;
                case "6":
                    goodsObj.transform.SetParent(physiotherapyObjList.transform, false);
                    break;
                case "7":
                    goodsObj.transform.SetParent(ValueaddedserviceObjList.transform, false);
                    break;
            }
            // Fills the item's display from its JSON entry after it has been parented.
            goodsObj.GetComponent<NuringGoodsItem>().SetInitInfo(js["data"][i]);
        }
    }
    /// <summary>
    /// Posts the node id, the fixed type "user", the play manager's typeID and the category gtid to
    /// the goods endpoint. GetAllGoods receives the reply, so items appear only when the request
    /// completes, not when this method returns.
    /// </summary>
    private void GetGoodstypes(string gtid)
    {
        WWWForm wf = new WWWForm();
        wf.AddField("nid", Facade.homeManager.nid);
        wf.AddField("type", "user");
        wf.AddField("typeid", _facade.playManager.typeID);
        wf.AddField("gtid", gtid);
        Facade.OnNetworkAccess(goodsTypesURL, wf, GetAllGoods, false);
    }
    public override void OnEnter()
    {
        base.OnEnter();
        // Init runs before the slide, so the Recommend list is already requested while the panel
        // moves in.
        Init();
        // Slides to local x 0 over 0.3 seconds and only then enables raycasts, so taps during the
        // slide do not reach the panel.
        this.transform.DOLocalMoveX(0, 0.3f).OnComplete(() => {
            group.blocksRaycasts = true;
        });
    }
    public override void OnPause()
    {
        base.OnPause();
        // Slides to local x 1125 over 0.3 seconds. Raycasts are blocked only after the tween
        // finishes.
        this.transform.DOLocalMoveX(1125, 0.3f).OnComplete(() => {
            group.blocksRaycasts = false;
        });
    }
    public override void OnResume()
    {
        base.OnResume();
        // Unlike OnEnter, this does not call Init, so the selected category and its loaded items
        // stay as they were before the pause.
        this.transform.DOLocalMoveX(0, 0.3f).OnComplete(() => {
            group.blocksRaycasts = true;
        });
    }
    public override void OnExit()
    {
        base.OnExit();
        // The same slide as OnPause. The Recommend items are recycled only by the return button,
        // not here.
        this.transform.DOLocalMoveX(1125, 0.3f).OnComplete(() => {
            group.blocksRaycasts = false;

        });
    }
}
