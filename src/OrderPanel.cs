/*
 * Shows a user's orders in four tabbed, pooled scroll lists plus a keyword search list, loading
 * each list one page at a time from Facade.QueryOrder or Facade.QuerySearchOrder. Turning a tab on
 * recycles its rows, hides the other lists, zeroes every offset and loads the first page.
 * Scrolling a list to the bottom then asks for the next page, with that list's count as the
 * offset. Each reply is parsed into a shared JsonData field, so the row builders read whatever the
 * latest callback stored. Lock flags stop a second page request while one is in flight, and
 * CountDownVisit releases them after each scroll-triggered reply.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OrderPanel : BasePanel
{
    internal CanvasGroup group;
    internal Button Btn_Homepage, Btn_UserInfo, Btn_Dialogue;
    internal List<GameObject> ParentList = new List<GameObject>();
    internal Transform SearchPanel, searchOrderparent;
    internal ScrollRect SearchScrollView;
    internal InputField SearchInput;
    internal Button SearchBtn, backSearchBtn;
    /// <summary>
    /// Holds the last parsed search reply. SearchInstantiate builds its rows from this object's
    /// "data" array, so it must be set before that call.
    /// </summary>
    JsonData SearchOrderjson;
    bool iSQuerySearchorder; //防止连续拉，反复调用接口
    bool AlsoSearchorder;    //还有没有搜索订单
    internal Toggle Toggle_AllOrder, Toggle_ToBeNursing, Toggle_ToBeConfirmed, Toggle_Completed;
    internal ScrollRect AllOrderScrollView;
    internal ScrollRect ToBeNursingOrderScrollView;
    internal ScrollRect ToBeConfirmedOrderScrollView;
    internal ScrollRect CompletedOrderScrollView;
    private const string head = "Img_Bg/";

    GameObject AllOrderObj;
    AllOrder allOrder;
    internal Transform AllOrderPoolParent, NursingOrderPoolParent, ConfirmOrderPoolParent, CompletedOrderPoolParent;
    bool iSQueryOrder;    //防止连续拉，反复调用接口
    /// <summary>
    /// Shared by all four tab lists: the Init methods and judgeJsonData overwrite it, and
    /// Instantiate reads its "data" array. The parse must therefore come right before the rows are
    /// built.
    /// </summary>
    internal JsonData jd;
    /// <summary>
    /// Rows loaded so far in each list, sent as the offset of that list's next page request. For
    /// example, a first page of 10 sets the count to 10, and the next scroll asks from 10 and, with
    /// 10 more rows, brings it to 20.
    /// </summary>
    internal int AllOrderCount = 0;
    internal int StayNursingOrderCount = 0;
    internal int StayConfirmOrderCount = 0;
    internal int StayEvaluatedOrderCount = 0;
    internal int CompletedOrderCount = 0;
    internal int SearchOrderCount = 0;
    internal bool IsSendCount;    //是否还有更多订单可以继续加载
    internal bool IsClickUpdate;   //判断是否点击下拉刷新
    /// <summary>
    /// Pool for the four tab lists. SearchSmallpool comes from the search panel and holds the
    /// search rows, so each row goes back to the pool it came from.
    /// </summary>
    internal SmallPool smallPool;
    internal SmallPool SearchSmallpool;
    /// <summary>
    /// Resolves every child control by its path under "Img_Bg/" and wires all listeners. The search
    /// handlers, tab toggles and scroll callbacks all use these references, so this must finish
    /// before Start turns the first tab on.
    /// </summary>
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        smallPool = GetComponent<SmallPool>();
        Btn_UserInfo = transform.Find(head + "Btn_List/Btn_List/Btn_UserInfo").GetComponent<Button>();
        Btn_Dialogue = transform.Find(head + "Btn_List/Btn_List/Btn_Dialogue").GetComponent<Button>();
        Btn_Homepage = transform.Find(head + "Btn_List/Btn_List/Btn_Homepage").GetComponent<Button>();
        SearchPanel = transform.Find(head + "SearchScroll View");
        SearchScrollView = transform.Find(head + "SearchScroll View/Scroll View").GetComponent<ScrollRect>();
        searchOrderparent = SearchScrollView.transform.Find("Viewport/Content");
        SearchSmallpool = SearchPanel.GetComponent<SmallPool>();
        SearchInput= transform.Find(head + "Search tool/searchbox").GetComponent<InputField>();
        SearchBtn= transform.Find(head + "Search tool/searchbox/Tips").GetComponent<Button>();
        backSearchBtn= transform.Find(head + "SearchScroll View/SearchTitle/Back").GetComponent<Button>();
        // Each movement of the search list checks whether it was pulled past the bottom and, if
        // so, asks for the next search page.
        SearchScrollView.onValueChanged.AddListener((Vector2 vec2) =>
        {
            UpdateSearchScrollView(SearchScrollView);
        });
        // An edit that ends with an empty box does nothing. Otherwise the search panel slides to
        // local x 0 and page one is requested with offset 0.
        SearchInput.onEndEdit.AddListener((string str) =>
        {
            if (string.IsNullOrEmpty(SearchInput.text)) return;
            SearchPanel.transform.DOLocalMoveX(0, 0.2f);
            Facade.QuerySearchOrder(SearchInput.text, (callback) =>
            {
                Debug.Log(SearchInput.text);
                // Old rows go back to the search pool before the new reply is parsed, so a
                // repeated search does not stack on top of the earlier results.
                for (int i = 0; i < searchOrderparent.childCount; i++)
                {
                    SearchSmallpool.RecycleObject(searchOrderparent.GetChild(i).gameObject);
                }
                SearchOrderjson = JsonMapper.ToObject(callback);
                // The first search page replaces the rows and the count rather than adding to
                // them, so the next page starts after these rows.
                SearchOrderCount = SearchInstantiate(searchOrderparent);
                Debug.Log(SearchOrderCount);
            }, 0);
            // Paging is turned back on as soon as the request is sent. SearchjudgeJsonData turns
            // it off again when a later page comes back empty.
            AlsoSearchorder = true;
        });
        // Runs the same steps as the onEndEdit handler above, for a press of the search button.
        SearchBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(SearchInput.text)) return;
            SearchPanel.transform.DOLocalMoveX(0, 0.2f);
            Facade.QuerySearchOrder(SearchInput.text, (callback) =>
            {
                Debug.Log(SearchInput.text);
                for (int i = 0; i < searchOrderparent.childCount; i++)
                {
                    SearchSmallpool.RecycleObject(searchOrderparent.GetChild(i).gameObject);
                }
                SearchOrderjson = JsonMapper.ToObject(callback);
                SearchOrderCount = SearchInstantiate(searchOrderparent);
                Debug.Log(SearchOrderCount);
            }, 0);
            AlsoSearchorder = true;
        });
        // Slides the search panel back to local x 1125, the spot the navigation buttons also send
        // it to. It then clears the box, which makes UpdateSearchScrollView return early until a
        // new search.
        backSearchBtn.onClick.AddListener(() =>
        {
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
            SearchInput.text = string.Empty;
            for(int i = 0; i < searchOrderparent.childCount; i++)
            {
                SearchSmallpool.RecycleObject(searchOrderparent.GetChild(i).gameObject);
            }
            // Zeroed so that paging for the next search starts again from offset 0.
            SearchOrderCount = 0;
        });
        //按钮初始化
        Toggle_AllOrder = transform.Find(head + "OrderChoice_ToggleGroup/Toggle_AllOrder").GetComponent<Toggle>();
        Toggle_ToBeNursing = transform.Find(head + "OrderChoice_ToggleGroup/Toggle_ToBeNursingOrder").GetComponent<Toggle>();
        Toggle_ToBeConfirmed = transform.Find(head + "OrderChoice_ToggleGroup/Toggle_ToBeConfirmedOrder").GetComponent<Toggle>();
        Toggle_Completed = transform.Find(head + "OrderChoice_ToggleGroup/Toggle_CompletedOrder").GetComponent<Toggle>();

        AllOrderScrollView = transform.Find(head + "AllOrderScrollView").GetComponent<ScrollRect>();
        ToBeNursingOrderScrollView = transform.Find(head + "ToBeNursingOrderScrollView").GetComponent<ScrollRect>();
        ToBeConfirmedOrderScrollView = transform.Find(head + "ToBeConfirmedOrderScrollView").GetComponent<ScrollRect>();
        CompletedOrderScrollView = transform.Find(head + "CompletedOrderScrollView").GetComponent<ScrollRect>();

        AllOrderPoolParent = AllOrderScrollView.transform.Find("Viewport/Content");
        NursingOrderPoolParent = ToBeNursingOrderScrollView.transform.Find("Viewport/Content");
        ConfirmOrderPoolParent = ToBeConfirmedOrderScrollView.transform.Find("Viewport/Content");
        CompletedOrderPoolParent = CompletedOrderScrollView.transform.Find("Viewport/Content");

        // Keeps the four tab lists so that CleanAllOrder can hide them all before it shows the
        // chosen one.
        ParentList.Add(AllOrderScrollView.gameObject);
        ParentList.Add(ToBeNursingOrderScrollView.gameObject);
        ParentList.Add(ToBeConfirmedOrderScrollView.gameObject);
        ParentList.Add(CompletedOrderScrollView.gameObject);
        //AddListener
        Btn_UserInfo.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.UserInfoPanel, null, null, null);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
        });
        Btn_Dialogue.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.DialoguePanel, null, null, null);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
        });
        Btn_Homepage.onClick.AddListener(() =>
        {
            Facade.uIManager.PushPanel(UIPanelType.HomePanel, null, null, null);
            SearchPanel.transform.DOLocalMoveX(1125, 0.2f);
        });

        Toggle_AllOrder.onValueChanged.AddListener(ToggleAllOrderCallback);
        Toggle_ToBeNursing.onValueChanged.AddListener(ToggleToBeNursing);
        Toggle_ToBeConfirmed.onValueChanged.AddListener(ToggleToBeConfirmed);
        Toggle_Completed.onValueChanged.AddListener(ToggleCompleted);

        // Each list passes its own OrderType so the shared UpdateScrollView knows which counter
        // and which content parent to use.
        AllOrderScrollView.onValueChanged.AddListener((Vector2 boo) =>
        {
            UpdateScrollView(AllOrderScrollView, OrderType.allorder);
        });
        ToBeNursingOrderScrollView.onValueChanged.AddListener((Vector2 boo) =>
        {
            UpdateScrollView(ToBeNursingOrderScrollView, OrderType.nursingorder);
        });
        ToBeConfirmedOrderScrollView.onValueChanged.AddListener((Vector2 boo) =>
        {
            UpdateScrollView(ToBeConfirmedOrderScrollView, OrderType.confirmorder);
        });
        CompletedOrderScrollView.onValueChanged.AddListener((Vector2 boo) =>
        {
            UpdateScrollView(CompletedOrderScrollView, OrderType.overorder);
        });
    }
    /// <summary>
    /// Setting isOn raises onValueChanged only when the value changes. So this loads the first
    /// all-orders page only if the toggle starts off.
    /// </summary>
    private void Start()
    {
        Toggle_AllOrder.isOn = true;
    }

    /// <summary>
    /// Sets IsClickUpdate, which UpdateScrollView checks, so moving the list back to position 0
    /// here cannot start a second request. Instantiate clears the flag once the first page is
    /// built. The offset sent is AllOrderCount, which CleanAllOrder has just set to 0.
    /// </summary>
    private void InitAllOrder()
    {
        IsClickUpdate = true;
        AllOrderScrollView.verticalNormalizedPosition = 0;
        Facade.QueryOrder(OrderType.allorder, (str) =>
        {
            jd = JsonMapper.ToObject(str);
            Instantiate(AllOrderPoolParent);
            AllOrderCount += jd["data"].Count;
        }, AllOrderCount);
    }
    /// <summary>
    /// Works like InitAllOrder, for the to-be-nursing list and its StayNursingOrderCount offset.
    /// </summary>
    private void InitNursingOrder()
    {
        IsClickUpdate = true;
        ToBeNursingOrderScrollView.verticalNormalizedPosition = 0;
        Facade.QueryOrder(OrderType.nursingorder, (str) =>
        {
            jd = JsonMapper.ToObject(str);
            Instantiate(NursingOrderPoolParent);
            StayNursingOrderCount += jd["data"].Count;
        }, StayNursingOrderCount);
    }
    /// <summary>
    /// Works like InitAllOrder, for the to-be-confirmed list and its StayConfirmOrderCount offset.
    /// </summary>
    private void InitConfirmOrder()
    {
        IsClickUpdate = true;
        ToBeConfirmedOrderScrollView.verticalNormalizedPosition = 0;
        Facade.QueryOrder(OrderType.confirmorder, (str) =>
        {
            jd = JsonMapper.ToObject(str);
            Instantiate(ConfirmOrderPoolParent);
            StayConfirmOrderCount += jd["data"].Count;
        }, StayConfirmOrderCount);
    }
    private void InitSearchOrder()
    {
    }
    /// <summary>
    /// Works like InitAllOrder, for the completed list and its CompletedOrderCount offset.
    /// </summary>
    private void InitStayCompletedOrder()
    {
        IsClickUpdate = true;
        CompletedOrderScrollView.verticalNormalizedPosition = 0;
        Facade.QueryOrder(OrderType.overorder, (str) =>
        {
            jd = JsonMapper.ToObject(str);
            Instantiate(CompletedOrderPoolParent);
            CompletedOrderCount += jd["data"].Count;
        }, CompletedOrderCount);
    }

    /// <summary>
    /// The selected tab is made non-interactable, so tapping it again cannot reload it. It becomes
    /// clickable again when it turns off, and only the on event reloads its list.
    /// </summary>
    private void ToggleAllOrderCallback(bool isOn)
    {
        Toggle_AllOrder.interactable = !isOn;
        if (isOn)
        {
            CleanAllOrder(AllOrderPoolParent, AllOrderScrollView.gameObject);
            InitAllOrder();
        }
    }
    private void ToggleToBeNursing(bool isOn)
    {
        Toggle_ToBeNursing.interactable = !isOn;
        if (isOn)
        {
            CleanAllOrder(NursingOrderPoolParent, ToBeNursingOrderScrollView.gameObject);
            InitNursingOrder();
        }
    }

    private void ToggleToBeConfirmed(bool isOn)
    {
        Toggle_ToBeConfirmed.interactable = !isOn;
        if (isOn)
        {
            CleanAllOrder(ConfirmOrderPoolParent, ToBeConfirmedOrderScrollView.gameObject);
            InitConfirmOrder();
        }
    }
    private void ToggleCompleted(bool isOn)
    {
        Toggle_Completed.interactable = !isOn;
        if (isOn)
        {
            CleanAllOrder(CompletedOrderPoolParent, CompletedOrderScrollView.gameObject);
            InitStayCompletedOrder();
        }
    }

    /// <summary>
    /// Recycles the rows under target into smallPool, hides every tab list and shows only active.
    /// All five counters are zeroed, not just the target's, so whichever tab loads next starts at
    /// offset 0; for example, an AllOrderCount of 30 drops to 0 when the completed tab opens.
    /// IsSendCount is set true so that bottom-scroll paging works again after a list has run out.
    /// </summary>
    private void CleanAllOrder(Transform target, GameObject active)
    {
        for (int i = 0; i < target.childCount; i++)
        {
            smallPool.RecycleObject(target.GetChild(i).gameObject);
        }
        for (int i = 0; i < ParentList.Count; i++)
        {
            ParentList[i].SetActive(false);
        }
        AllOrderCount = 0;
        CompletedOrderCount = 0;
        StayConfirmOrderCount = 0;
        StayEvaluatedOrderCount = 0;
        StayNursingOrderCount = 0;
        active.SetActive(true);
        IsSendCount = true;
    }

    /// <summary>
    /// Parses a page reply into jd and reports whether it holds any rows. An empty "data" array
    /// clears IsSendCount, which blocks further scroll requests until CleanAllOrder resets it. It
    /// also shows a no-more-messages notice and hides the loading indicator, because Instantiate,
    /// which would otherwise hide it, is skipped.
    /// </summary>
    private bool judgeJsonData(string json)
    {
        jd = JsonMapper.ToObject(json);
        IsSendCount = jd["data"].Count == 0 ? false : true;
        if (jd["data"].Count==0)
        {
            Facade.ShowMessage("没有消息了");
            Facade.HideLoading();
            return false;
        }
        return true;
    }
    /// <summary>
    /// The search version parses into SearchOrderjson. On an empty page it clears AlsoSearchorder,
    /// so UpdateSearchScrollView stops paging.
    /// </summary>
    private bool SearchjudgeJsonData(string json)
    {
        SearchOrderjson = JsonMapper.ToObject(json);
        AlsoSearchorder = SearchOrderjson["data"].Count == 0 ? false : true;
        if (SearchOrderjson["data"].Count == 0)
        {
            Facade.ShowMessage("没有消息了");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs on every movement of a tab list. A request goes out only when the list is at or past
    /// the bottom (normalized position 0 or below), no request is in flight, more pages remain and
    /// no fresh tab load is pending. The order type picks the content parent and the counter sent
    /// as offset, and the returned row count is added to that counter.
    /// </summary>
    private void UpdateScrollView(ScrollRect scrollRect, OrderType orderType)
    {
        float value = scrollRect.verticalNormalizedPosition;
        if (value <= 0 && !iSQueryOrder && IsSendCount && !IsClickUpdate)
        {
            // Locked before the request, so scroll events during the wait are ignored.
            // CountDownVisit releases the lock.
            iSQueryOrder = true;
            switch (orderType)
            {
                case OrderType.allorder:
                    Facade.QueryOrder(OrderType.allorder, (str) =>
                    {
                        if (judgeJsonData(str))
                        {
                            AllOrderCount += Instantiate(AllOrderPoolParent);
                        }
                        // Called on both branches, so the lock is released even when the page came
                        // back empty.
                        CountDownVisit();
                    }, AllOrderCount);
                    break;
                case OrderType.nursingorder:
                    Facade.QueryOrder(OrderType.nursingorder, (str) =>
                    {
                        if (judgeJsonData(str))
                        {
                            StayNursingOrderCount += Instantiate(NursingOrderPoolParent);
                        }
                        CountDownVisit();
                    }, StayNursingOrderCount);
                    break;
                case OrderType.confirmorder:
                    Facade.QueryOrder(OrderType.confirmorder, (str) =>
                    {
                        if (judgeJsonData(str))
                        {
                            StayConfirmOrderCount += Instantiate(ConfirmOrderPoolParent);
                        }
                        CountDownVisit();
                    }, StayConfirmOrderCount);
                    break;
                case OrderType.overorder:
                    Facade.QueryOrder(OrderType.overorder, (str) =>
                    {
                        if (judgeJsonData(str))
                        {
                            CompletedOrderCount += Instantiate(CompletedOrderPoolParent);
                        }
                        CountDownVisit();
                    }, CompletedOrderCount);
                    break;
                default:
                    break;
            }
            scrollRect.verticalNormalizedPosition = 0;
        }
    }
    /// <summary>
    /// Releases both query locks through the delegate given to Facade.CountDown with 0.2, which
    /// runs as a coroutine on this panel. Nothing is started when neither lock is set.
    /// </summary>
    private void CountDownVisit()
    {
        if (iSQueryOrder || iSQuerySearchorder)
        {
            StartCoroutine(Facade.CountDown(0.2f, null, null, null, delegate { iSQueryOrder = false;
                                                             iSQuerySearchorder = false; }));
        }
    }

    /// <summary>
    /// Pages the search list, using the current box text as the query and SearchOrderCount as the
    /// offset. The test is value &lt; 0, strictly below the bottom, so it fires only when the list
    /// is pulled past its end. The tab lists also fire at exactly 0.
    /// </summary>
    private void UpdateSearchScrollView(ScrollRect scrollRect)
    {
        if (string.IsNullOrEmpty(SearchInput.text)) return;
        float value = scrollRect.verticalNormalizedPosition;
        if (value < 0 && !iSQuerySearchorder && AlsoSearchorder)
        {
            iSQuerySearchorder = true;
            Facade.QuerySearchOrder(SearchInput.text,(str) =>
            {
                if (SearchjudgeJsonData(str))
                {
                    SearchOrderCount += SearchInstantiate(searchOrderparent);
                }
                CountDownVisit();
            }, SearchOrderCount);
        }
    }
    /// <summary>
    /// Builds one pooled row for each entry in SearchOrderjson's "data" array, adds each as the
    /// last child of pos, and returns the entry count so callers can advance SearchOrderCount. With
    /// no entries it shows a no-related-results notice and returns 0. It hides the loading
    /// indicator in both cases.
    /// </summary>
    private int SearchInstantiate(Transform pos)
    {
        if (SearchOrderjson["data"].Count > 0)
        {
            for (int i = 0; i < SearchOrderjson["data"].Count; i++)
            {
                GameObject obj = SearchSmallpool.GetObject();
                obj.SetActive(true);
                obj.GetComponent<AllOrder>().GetOrderInfo(Facade.InitOrderInfo(SearchOrderjson["data"][i]));
                obj.transform.SetParent(pos, false);
                obj.transform.SetAsLastSibling();
            }
        }
        else
        {
            Facade.ShowMessage("没有相关消息");
        }
        Facade.HideLoading();
        return SearchOrderjson["data"].Count;
    }
    /// <summary>
    /// Tab-list version of SearchInstantiate, using jd and smallPool. An empty page builds nothing
    /// and returns 0. It also clears IsClickUpdate, which ends the fresh-load state set by the Init
    /// methods and lets bottom-scroll paging run.
    /// </summary>
    private int Instantiate(Transform pos)
    {
        if (jd["data"].Count > 0)
        {
            for (int i = 0; i < jd["data"].Count; i++)
            {
                GameObject obj = smallPool.GetObject();
                obj.SetActive(true);
                obj.GetComponent<AllOrder>().GetOrderInfo(Facade.InitOrderInfo(jd["data"][i]));
                // SetParent with false keeps the row's local layout values rather than its world
                // position. SetAsLastSibling places each new page below the rows already shown.
                obj.transform.SetParent(pos, false);
                obj.transform.SetAsLastSibling();
            }
        }
        IsClickUpdate = false;
        Facade.HideLoading();
        return jd["data"].Count;
    }

    /// <summary>
    /// The lifecycle overrides show or hide the panel through its CanvasGroup: alpha sets
    /// visibility and blocksRaycasts decides whether it takes input. The lists and their rows are
    /// left as they are.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        base.OnPause();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
}
