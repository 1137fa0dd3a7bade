/*
 * Drives the home screen: on start it requests recommended stations, featured stations and
 * carousel images, and fills items from the "data" array of each JSON reply. The search, "view
 * more" and product-type lists each sit on a panel that slides to local x 0 to open and to x 1125
 * to close. Each of these lists loads more results when it is dragged past the bottom. Paging is
 * gated by a busy flag, a has-more flag cleared by an empty reply, and a running count of shown
 * items sent with the next request. The busy flags reset together after a short countdown.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HomePanel : BasePanel
{
    /// <summary>
    /// Bottom navigation buttons; each one pushes its own panel onto the UI stack and also slides
    /// the search and "view more" panels closed.
    /// </summary>
    internal Button Btn_Order, Btn_Dialogue, Btn_UserInfo;
    /// <summary>
    /// Set by the stack hooks at the end of the class, which change only its alpha and raycast
    /// blocking.
    /// </summary>
    internal CanvasGroup group;
    //滑动面板
    internal ScrollRect main_Scrollrect;
    //搜索栏
    internal Image SearchtoolBg;
    //搜索结果面板
    internal Transform SearchPanel;
    internal ScrollRect SearchScrollView;//搜索ScrollView
    internal InputField SearchInput;//输入框
    internal Button SearchBtn;//搜索按钮
    internal Button backSearchBtn;//返回按钮
    /// <summary>
    /// Busy flag for search paging: set when a page request is sent, cleared by CountDownVisit, so
    /// only one page request is in flight per drag.
    /// </summary>
    bool iSQuerySearchNursing;//是否可以加载搜索到的护理机构
    /// <summary>
    /// Has-more flag for search: set true when a new search is issued, set false by
    /// judgeSearchJsonData when a page comes back empty, which stops further paging.
    /// </summary>
    bool AlsoSearchNursing;//之后是否搜索到护理机构
    /// <summary>
    /// Number of search result items shown so far; sent as the last argument of the next page
    /// request and reset to 0 by the search back button.
    /// </summary>
    int SearchNursingCount;//搜索了多少个护理机构
    internal Button MoreBtn;//显示护理机构更多按钮
    //更多面板
    internal Transform MoreNursingPanel;
    internal Button MoreBackBtn;//返回按钮
    internal Text text;
    internal ScrollRect MoreScroll;
    //轮播图
    internal Transform PropagandaImgParent;
    /// <summary>
    /// Each field holds the last parsed reply for its list. The matching Instantiate method reads
    /// that field, so it must be assigned before that method runs.
    /// </summary>
    internal JsonData Propagandajson;
    internal JsonData RecommendNursingjson;//推荐护理机构
    internal JsonData SelectedNursingjson;//精选护理机构
    internal JsonData ProductSearchJson;//查询机构
    internal JsonData MoreNursingjson;//更多护理机构
    internal JsonData SearchNursingjson;//搜索相关护理机构
    internal Button HomenursingBtn, NursingtrainingBtn, HomebathBtn, ChineseMedicineBtn;//产品类型
    //产品类型面板
    internal Transform productSearchPanel;
    internal Transform ItemlistParent;
    internal ScrollRect productSearchScrollView;
    internal Button productSearchbackBtn;//返回按钮
    internal Text ItemTitleText;//产品类型文字
    /// <summary>
    /// Busy and has-more flags for product-type paging, used the same way as the search pair.
    /// </summary>
    bool iSQueryproductSearch;
    bool AlsoproductSearch;
    //选中产品类型机构数量
    int productSearchStationCount;
    SmallPool productItemPool;


    SmallPool PropagandaIMagePool, selectiveNursingPool, MoreNursingPool, SearchNuringPool;
    /// <summary>
    /// Prefix for every Find path that starts under the panel's background node.
    /// </summary>
    const string head = "Img_Bg/";
    const string PropagandaURL = "user/shufflingimg";/*轮播图*/
    const string RecommendURL = "user/recommend"; /*推荐端口*/
    const string SelectedURL = "user/choice"; /*精选端口*/
    const string ProductURL = "user/goods_typeall";/*产品类型端口*/
    const string MoreURL = "user/nursing_sel";/*查看更多端口*/
    const string SearchUrl = "user/nursing_likesel";/*搜索相关机构端口*/

    Transform RecommendNursingStationParent, SelectedNursingStationParent, MoreNursingStationParent, SearchNuringParent;

    /// <summary>
    /// Static hooks called right after the last carousel image or the last featured station is
    /// placed. They are called directly, so they must be assigned before those replies arrive; a
    /// reply with an empty "data" array never calls them.
    /// </summary>
    public static Action PropagandaImgCallback;
    public static Action SelectiveBuildCallback;
    /// <summary>
    /// Busy flag, has-more flag and running count for "view more" paging, used like the search
    /// trio.
    /// </summary>
    bool iSQueryNursingStation;
    bool AlsoMoreNursingStation;
    int MoreNursingStationCount;
    /// <summary>
    /// Pre-placed station slots under the recommended section; GetRecommendNursingCallback fills
    /// them in order instead of taking items from a pool.
    /// </summary>
    internal List<NursingStation> RecommendNursingList = new List<NursingStation>();


    /// <summary>
    /// Looks up every widget by path and wires all listeners; Start's queries deliver their replies
    /// into the parents and pools found here.
    /// </summary>
    void Awake()
    {
        Debug.Log("进入首页界面");
        group = this.GetComponent<CanvasGroup>();
        //搜索栏
        SearchtoolBg = transform.Find(head + "Search tool").GetComponent<Image>();
        //搜索结果
        SearchPanel = transform.Find(head + "SearchScroll View");
        SearchScrollView = transform.Find(head + "SearchScroll View" + "/Scroll View").GetComponent<ScrollRect>();
        SearchNuringParent = SearchScrollView.transform.Find("Viewport/Content");
        SearchInput = transform.Find(head + "Search tool/searchbox").GetComponent<InputField>();
        SearchBtn = transform.Find(head + "Search tool/searchbox/Tips").GetComponent<Button>();
        backSearchBtn = transform.Find(head + "SearchScroll View/SearchTitle/Back").GetComponent<Button>();
        SearchNuringPool = SearchPanel.GetComponent<SmallPool>();
        // The scroll position argument is ignored; UpdateSearchScrollView reads
        // verticalNormalizedPosition itself.
        SearchScrollView.onValueChanged.AddListener(
            (Vector2 vec2) =>
            {
                UpdateSearchScrollView(SearchScrollView);
            }
        );
        // Finishing an edit starts a new search with 0 as the shown count. Old result items go
        // back to the pool before the reply is parsed and built, and the built count seeds paging.
        SearchInput.onEndEdit.AddListener((string str) =>
        {
            if (string.IsNullOrEmpty(SearchInput.text))
            {
                return;
            }
            SearchPanel.transform.DOLocalMoveX(0, 0.2f);
            Facade.QuerySearchNursingStation(SearchUrl, SearchInput.text, (string callback) =>
            {
                Debug.Log(SearchInput.text);
                for (int i = 0; i < SearchNuringParent.childCount; i++)
                {
                    SearchNuringPool.RecycleObject(SearchNuringParent.GetChild(i).gameObject);
                }
                SearchNursingjson = JsonMapper.ToObject(callback);
                SearchNursingCount = InstantiateSearch(SearchNuringParent);
                Debug.Log(SearchNursingCount);
            }, 0);
            // Set when the request is issued, which enables bottom-drag paging for this search.
            AlsoSearchNursing = true;
        });

        // Same flow as finishing an edit in the input field.
        SearchBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(SearchInput.text))
            {
                return;
            }
            SearchPanel.transform.DOLocalMoveX(0, 0.2f);

            Facade.QuerySearchNursingStation(SearchUrl, SearchInput.text, (string callback) =>
              {
                  for (int i = 0; i < SearchNuringParent.childCount; i++)
                  {
                      SearchNuringPool.RecycleObject(SearchNuringParent.GetChild(i).gameObject);
                  }
                  SearchNursingjson = JsonMapper.ToObject(callback);
                  SearchNursingCount = InstantiateSearch(SearchNuringParent);
                  Debug.Log(SearchNursingCount);
              }, 0);
            AlsoSearchNursing = true;
        });

        // Closing search clears the input, recycles the result items and zeroes the count, so the
        // next search is sent with 0.
        backSearchBtn.onClick.AddListener(() =>
        {
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
            SearchInput.text = string.Empty;
            for (int i = 0; i < SearchNuringParent.childCount; i++)
            {
                SearchNuringPool.RecycleObject(SearchNuringParent.GetChild(i).gameObject);
            }
            SearchNursingCount = 0;
        });
        //滑动面板
        main_Scrollrect = transform.Find(head + "MainScroll View").GetComponent<ScrollRect>();



        //查看更多面板
        MoreNursingPanel = transform.Find(head + "More");
        MoreScroll = MoreNursingPanel.Find("MoreScroll View").GetComponent<ScrollRect>();
        MoreNursingPool = MoreNursingPanel.GetComponent<SmallPool>();
        MoreBackBtn = MoreNursingPanel.Find("MoreTitle/Back").GetComponent<Button>();
        text = transform.Find(head + "Search tool/searchbox/Text (1)").GetComponent<Text>();

        // Featured items come from the pool on the Selectivecare node and are parented to its
        // inner horizontal content.
        selectiveNursingPool = transform.Find(head + "MainScroll View/Viewport/Content/Selectivecare").GetComponent<SmallPool>();
        SelectedNursingStationParent = transform.Find(head + "MainScroll View/Viewport/Content/Selectivecare/Scroll View/Viewport/Content");//精选护理机构父节点
        RecommendNursingStationParent = transform.Find(head + "MainScroll View/Viewport/Content/RecommendNursing");//推荐护理机构父节点
        MoreNursingStationParent = MoreNursingPanel.Find("MoreScroll View/Viewport/Content");//更多护理机构父节点
        // The first Button found under the recommended section's title is the one that opens "view
        // more".
        MoreBtn = transform.Find(head + "MainScroll View/Viewport/Content/RecommendNursing/Title").GetComponentInChildren<Button>();

        //轮播图
        PropagandaImgParent = transform.Find(head + "MainScroll View/Viewport/Content/PropagandaArea/PropagandaScrollview/Viewport/Content");
        PropagandaIMagePool = transform.Find(head + "MainScroll View/Viewport/Content/PropagandaArea").GetComponent<SmallPool>();
        //主页滑动面板切换
        main_Scrollrect.onValueChanged.AddListener(SearchToolShowChange);
        //底部四个UI
        Btn_Dialogue = transform.Find(head + "Btn_List/Btn_List/Btn_Dialogue").GetComponent<Button>();
        Btn_Order = transform.Find(head + "Btn_List/Btn_List/Btn_Order").GetComponent<Button>();
        Btn_UserInfo = transform.Find(head + "Btn_List/Btn_List/Btn_UserInfo").GetComponent<Button>();

        //获取产品类型
        HomenursingBtn = transform.Find(head + "MainScroll View/Viewport/Content/product type/Homenursing").GetComponent<Button>();
        NursingtrainingBtn = transform.Find(head + "MainScroll View/Viewport/Content/product type/Nursing training").GetComponent<Button>();
        HomebathBtn = transform.Find(head + "MainScroll View/Viewport/Content/product type/Home bath").GetComponent<Button>();
        ChineseMedicineBtn = transform.Find(head + "MainScroll View/Viewport/Content/product type/Chinese Medicine").GetComponent<Button>();
        //产品类型面板
        productSearchPanel = transform.Find(head + "productSearch");
        productSearchScrollView = productSearchPanel.Find("productSearchScroll View").GetComponent<ScrollRect>();
        ItemlistParent = productSearchPanel.Find("productSearchScroll View/Viewport/Content/Itemlist");
        ItemTitleText = productSearchPanel.Find("productSearchScroll View/Viewport/Content/title").GetComponent<Text>();

        productItemPool = productSearchPanel.GetComponent<SmallPool>();
        productSearchbackBtn = productSearchPanel.Find("productSearchTitle/Back").GetComponent<Button>();

        // Each product-type button opens the product panel with a fixed category label;
        // ShowproductPanel sends that label with the request.
        HomenursingBtn.onClick.AddListener(() =>
        {
            ShowproductPanel("居家护理");
        });
        NursingtrainingBtn.onClick.AddListener(() => ShowproductPanel("看护训练"));
        HomebathBtn.onClick.AddListener(() => ShowproductPanel("上门洗浴"));
        ChineseMedicineBtn.onClick.AddListener(() => ShowproductPanel("中医理疗"));
        // Closing recycles the category's items and zeroes the count, so the next category starts
        // from 0.
        productSearchbackBtn.onClick.AddListener(() =>
        {
            productSearchPanel.DOLocalMoveX(1125, 0.2f);
            for (int i = 0; i < ItemlistParent.childCount; i++)
            {
                productItemPool.RecycleObject(ItemlistParent.GetChild(i).gameObject);
            }
            productSearchStationCount = 0;
        });
        productSearchScrollView.onValueChanged.AddListener((Vector2 scroll) => ProductSearchScrollerView(productSearchScrollView));

        Btn_UserInfo.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.UserInfoPanel);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
            MoreNursingPanel.DOLocalMoveX(1125, 0.3f);

        });
        Btn_Order.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.OrderPanel);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
            MoreNursingPanel.DOLocalMoveX(1125, 0.3f);
        });
        Btn_Dialogue.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.DialoguePanel);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
            MoreNursingPanel.DOLocalMoveX(1125, 0.3f);
        });
        // Opening "view more" reloads the first page. Old items are recycled, the reply is parsed
        // into MoreNursingjson, and the number built by Instantiate becomes the paging count.
        MoreBtn.onClick.AddListener(() =>
        {
            MoreNursingPanel.DOLocalMoveX(0, 0.2f);
            Facade.QueryNursingStation(MoreURL,
                (string str) =>
                {
                    for (int i = 0; i < MoreNursingStationParent.childCount; i++)
                    {
                        MoreNursingPool.RecycleObject(MoreNursingStationParent.GetChild(i).gameObject);
                    }
                    MoreNursingjson = JsonMapper.ToObject(str);
                    MoreNursingStationCount = Instantiate(MoreNursingStationParent);
                    Debug.Log(MoreNursingStationCount);
                });
            // Enables bottom-drag paging once the first request has been issued.
            AlsoMoreNursingStation = true;
        });
        //查看更多机构的back按钮
        MoreBackBtn.onClick.AddListener(() =>
        {
            MoreNursingPanel.DOLocalMoveX(1125, 0.3f);
            for (int i = 0; i < MoreNursingStationParent.childCount; i++)
            {
                MoreNursingPool.RecycleObject(MoreNursingStationParent.GetChild(i).gameObject);
            }
            MoreNursingStationCount = 0;
        });
        //查看更多滑动面板
        MoreScroll.onValueChanged.AddListener((Vector2 boo) => UpdateScrollView(MoreScroll));
        // Starts at child 1, so the first child under the recommended section is not used as a
        // station slot.
        for (int i = 1; i < RecommendNursingStationParent.childCount; i++)
        {
            RecommendNursingList.Add(RecommendNursingStationParent.GetChild(i).GetComponent<NursingStation>());
        }
    }
    void Start()
    {
        QueryNursingStation();//查询机构信息
    }

    /// <summary>
    /// The three requests are independent, and each reply is handled by its own callback, so
    /// nothing depends on the order in which they arrive.
    /// </summary>
    private void QueryNursingStation()
    {
        Facade.QueryNursingStation(RecommendURL, GetRecommendNursingCallback);
        Facade.QueryNursingStation(SelectedURL, GetSelectedNursingCallback);
        Facade.QueryNursingStation(PropagandaURL, GetPropagandaImageCallback);
    }

    /// <summary>
    /// Each carousel image starts fully transparent, gets its texture from the record's "img" value
    /// through LoadTexture, and then fades to opaque over 0.3 s.
    /// </summary>
    void GetPropagandaImageCallback(string callback)
    {
        Propagandajson = JsonMapper.ToObject(callback);
        for (int i = 0; i < Propagandajson["data"].Count; i++)
        {
            GameObject obj = PropagandaIMagePool.GetObject();
            obj.SetActive(true);
            RawImage raw = obj.GetComponent<RawImage>();
            raw.DOFade(0, 0);
            obj.transform.SetParent(PropagandaImgParent, false);
            LoadTexture script = raw.GetComponent<LoadTexture>();
            script.SetTexture(Propagandajson["data"][i]["img"].ToString());
            raw.DOFade(1, 0.3f);
            if (i == Propagandajson["data"].Count - 1)
            {
                PropagandaImgCallback();
            }
        }
    }

    /// <summary>
    /// Record i fills the i-th pre-placed slot in RecommendNursingList; no items are created here.
    /// </summary>
    void GetRecommendNursingCallback(string callback)
    {
        Debug.Log("加载推荐的护理机构" + callback);
        RecommendNursingjson = JsonMapper.ToObject(callback);
        for (int i = 0; i < RecommendNursingjson["data"].Count; i++)
        {
            RecommendNursingList[i].GetNursingStationInfo(RecommendNursingjson["data"][i]);
        }
    }



    /// <summary>
    /// Pages the "view more" list. verticalNormalizedPosition drops below 0 only when the content
    /// is dragged past its bottom edge. For example, with 10 items shown the request carries 10; a
    /// reply of 5 builds them and the count becomes 15.
    /// </summary>
    void UpdateScrollView(ScrollRect scrollRect)
    {

        float normalizedPos = scrollRect.verticalNormalizedPosition;//小于0代表滑动到底部
        if (normalizedPos < 0 && !iSQueryNursingStation && AlsoMoreNursingStation)
        {
            iSQueryNursingStation = true;
            Facade.LoadingMoreNursingStation(MoreURL, (string str) =>
            {
                // judgeJsonData must run first because it parses the page into MoreNursingjson,
                // which Instantiate reads.
                if (judgeJsonData(str))
                {
                    Debug.Log("刷新更多护理机构");
                    int count = Instantiate(MoreNursingStationParent);
                    MoreNursingStationCount += count;
                };
                // Runs whether or not the page had data, so the busy flag is always released after
                // the countdown.
                CountDownVisit();
            }, MoreNursingStationCount);
        }
    }
    //更新搜索护理机构
    void UpdateSearchScrollView(ScrollRect scrollRect)
    {
        if (string.IsNullOrEmpty(SearchInput.text))
        {
            return;
        }
        float normalizedPos = scrollRect.verticalNormalizedPosition;//小于0代表滑动到底部
        if (normalizedPos < 0 && !iSQuerySearchNursing && AlsoSearchNursing)
        {
            iSQuerySearchNursing = true;
            Facade.QuerySearchNursingStation(SearchUrl, SearchInput.text, (string str) =>
             {
                 if (judgeSearchJsonData(str))
                 {
                     Debug.Log("刷新更多护理机构");
                     int count = InstantiateSearch(SearchNuringParent);
                     SearchNursingCount += count;
                 };
                 CountDownVisit();
             }, SearchNursingCount);
        }
    }

    /// <summary>
    /// Builds one pooled NuringGoodsItem per record in MoreNursingjson under pos and returns the
    /// record count. When the count is 0 it builds nothing and only hides the loading overlay.
    /// </summary>
    int Instantiate(Transform pos)
    {
        if (MoreNursingjson["data"].Count > 0)//大于0有数据
        {
            for (int i = 0; i < MoreNursingjson["data"].Count; i++)
            {
                GameObject obj = MoreNursingPool.GetObject();
                obj.SetActive(true);
                NuringGoodsItem nursingStation = obj.GetComponent<NuringGoodsItem>();
                obj.transform.SetParent(pos, false);
                nursingStation.SetInitInfo(MoreNursingjson["data"][i]);
            }
        }
        else    //Json数据为空
        {
            Facade.HideLoading();
        }
        return MoreNursingjson["data"].Count;
    }

    /// <summary>
    /// Builds one pooled ProductNursingItem per record and passes each item a new JsonData copy of
    /// the record's fields.
    /// </summary>
    int InstantiateProductItem(Transform pos)
    {
        if (ProductSearchJson["data"].Count > 0)//大于0有数据
        {
            for (int i = 0; i < ProductSearchJson["data"].Count; i++)
            {
                GameObject obj = productItemPool.GetObject();
                obj.SetActive(true);
                ProductNursingItem proItem = obj.GetComponent<ProductNursingItem>();
                obj.transform.SetParent(pos, false);
                JsonData ProductJson = new JsonData();
                ProductJson["gid"] = ProductSearchJson["data"][i]["gid"];
                ProductJson["gname"] = ProductSearchJson["data"][i]["gname"];
                ProductJson["money"] = ProductSearchJson["data"][i]["money"];
                ProductJson["discount"] = ProductSearchJson["data"][i]["discount"];
                ProductJson["people"] = ProductSearchJson["data"][i]["people"];
                ProductJson["rule"] = ProductSearchJson["data"][i]["rule"];
                ProductJson["nname"] = ProductSearchJson["data"][i]["nname"];
                // nursing_address and nid are copied only when the record contains them; the other
                // keys are read unconditionally.
                if (ProductSearchJson["data"][i].ContainsKey("nursing_address"))
                    ProductJson["nursing_address"] = ProductSearchJson["data"][i]["nursing_address"];
                ProductJson["score"] = ProductSearchJson["data"][i]["score"];
                if (ProductSearchJson["data"][i].ContainsKey("nid"))
                    ProductJson["nid"] = ProductSearchJson["data"][i]["nid"];
                proItem.SetInitInfo(ProductJson);
            }
        }
        else    //Json数据为空
        {
            Facade.HideLoading();
        }
        return ProductSearchJson["data"].Count;
    }

    /// <summary>
    /// Builds one pooled NursingStation per search record and returns the record count. An empty
    /// reply shows a message instead, and the loading overlay is hidden in both cases.
    /// </summary>
    int InstantiateSearch(Transform pos)
    {
        if (SearchNursingjson["data"].Count > 0)//大于0有数据
        {
            for (int i = 0; i < SearchNursingjson["data"].Count; i++)
            {
                GameObject obj = SearchNuringPool.GetObject();
                obj.SetActive(true);
                NursingStation nursingStation = obj.GetComponent<NursingStation>();
                obj.transform.SetParent(pos, false);
                nursingStation.GetNursingStationInfo(SearchNursingjson["data"][i]);
                if (i == SearchNursingjson["data"].Count - 1)
                {
                    Facade.HideLoading();
                }
            }
        }
        else    //Json数据为空
        {
            Facade.ShowMessage("没有相关消息");
        }
        Facade.HideLoading();
        return SearchNursingjson["data"].Count;
    }
    /// <summary>
    /// json串是否为空
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    bool judgeJsonData(string json)
    {
        // Parses the page into MoreNursingjson, replacing the previous page. It returns false on
        // an empty "data" array after clearing the has-more flag, so no further pages are
        // requested.
        MoreNursingjson = JsonMapper.ToObject(json);
        AlsoMoreNursingStation = MoreNursingjson["data"].Count == 0 ? false : true;    //判断之后有没有数据
        if (MoreNursingjson["data"].Count == 0)     //Json数据为空
        {
            Facade.ShowMessage("没有消息了");
            return false;
        }
        return true;
    }
    /// <summary>
    /// 是否加载过数据
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    bool judgeSearchJsonData(string json)
    {
        // Returns true only when the search page has items; an empty page clears AlsoSearchNursing
        // and shows a message.
        SearchNursingjson = JsonMapper.ToObject(json);
        AlsoSearchNursing = SearchNursingjson["data"].Count == 0 ? false : true;    //判断之后有没有数据
        if (SearchNursingjson["data"].Count == 0)     //Json数据为空
        {
            Facade.ShowMessage("没有消息了");
            return false;
        }
        return true;
    }

    bool judgeProductSearchJsonData(string json)
    {
        // Product-type version of the same check; an empty page clears AlsoproductSearch.
        ProductSearchJson = JsonMapper.ToObject(json);
        AlsoproductSearch = ProductSearchJson["data"].Count == 0 ? false : true;    //判断之后有没有数据
        if (ProductSearchJson["data"].Count == 0)     //Json数据为空
        {
            Facade.ShowMessage("没有消息了");
            return false;
        }
        return true;
    }

    /// <summary>
    /// After a 0.2 s countdown, clears all three busy flags together, including those of lists not
    /// being paged.
    /// </summary>
    void CountDownVisit()
    {
        if (iSQueryNursingStation || iSQuerySearchNursing || iSQueryproductSearch)
        {
            StartCoroutine(Facade.CountDown(0.2f, null, null, null, () =>
            {
                iSQueryNursingStation = false;
                iSQuerySearchNursing = false;
                iSQueryproductSearch = false;
            }));//倒计时时间未搜索到消息则恢复
        }
    }

    /// <summary>
    /// Builds one pooled featured item per record and calls SelectiveBuildCallback after the last
    /// one.
    /// </summary>
    void GetSelectedNursingCallback(string callback)
    {
        Debug.Log("查询精选护理机构");
        SelectedNursingjson = JsonMapper.ToObject(callback);
        for (int i = 0; i < SelectedNursingjson["data"].Count; i++)
        {
            GameObject obj = selectiveNursingPool.GetObject();
            obj.SetActive(true);
            SelectiveNursingStation nursingStation = obj.GetComponent<SelectiveNursingStation>();
            obj.transform.SetParent(SelectedNursingStationParent, false);
            nursingStation.GetNursingStationInfo(SelectedNursingjson["data"][i]);
            if (i == SelectedNursingjson["data"].Count - 1)
            {
                SelectiveBuildCallback();
            }
        }
    }

    /// <summary>
    /// Search bar alpha follows how far the main list has scrolled: y 0 gives 0, y 179 gives 0.5
    /// and y 358 gives 1.
    /// </summary>
    void SearchToolShowChange(Vector2 vector)
    {
        float yPos = main_Scrollrect.content.anchoredPosition.y;
        float per = yPos / 358;
        SearchtoolBg.color = new Color(SearchtoolBg.color.r, SearchtoolBg.color.g, SearchtoolBg.color.b, per);
    }

    /// <summary>
    /// Product paging uses the same bottom-drag rule and sends the open category's title text with
    /// the shown count.
    /// </summary>
    void ProductSearchScrollerView(ScrollRect scrollRect)
    {
        float normalizedPos = scrollRect.verticalNormalizedPosition;//小于0代表滑动到底部
        if (normalizedPos < 0 && !iSQueryproductSearch && AlsoproductSearch)
        {
            iSQueryproductSearch = true;
            Facade.productSearch(ProductURL, ItemTitleText.text, (string str) =>
             {
                 Debug.Log(str);
                 if (judgeProductSearchJsonData(str))
                 {
                     Debug.Log("刷新更多产品类型");
                     int count = InstantiateProductItem(ItemlistParent);
                     productSearchStationCount += count;
                 };
                 CountDownVisit();
             }, productSearchStationCount);
        }
    }



    /// <summary>
    /// Sets the title first, because the request reads the category from ItemTitleText. The count
    /// sent is the one the back button last reset to 0.
    /// </summary>
    void ShowproductPanel(string text)
    {
        ItemTitleText.text = text;
        productSearchPanel.transform.DOLocalMoveX(0, 0.2f);
        Facade.productSearch(ProductURL, ItemTitleText.text, (str) =>
         {
             Debug.Log(str);
             if (judgeProductSearchJsonData(str))
             {
                 Debug.Log("刷新更多产品类型");
                 int count = InstantiateProductItem(ItemlistParent);
                 productSearchStationCount += count;
             };
             CountDownVisit();
         }, productSearchStationCount);
        AlsoproductSearch = true;
    }
    /// <summary>
    /// Entering or resuming shows the panel and lets it take input; pausing or exiting makes it
    /// transparent and lets clicks pass through.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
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
