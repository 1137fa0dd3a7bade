/*
 * Shows a one-to-one chat in a scroll list built from pooled text and image items, with left pools
 * for the other party and right pools for the local user. Opening a conversation comes through
 * GameFacade.OpenChatPanelCallback into SetYunXinID, which returns the list's items to their pools
 * and asks DialoguePanel for recent history. Each message's JSON goes through UpdateChatInfo,
 * which picks the pool from msg_type and from_id. Pulling the list past its top loads older
 * messages above the current ones, starting from the time kept in endMsgTimetag. Incoming
 * broadcasts and locally sent text or photos are appended at the bottom, and the list scrolls
 * there at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class ShowChatPanel : MonoBehaviour
{
    /// <summary>
    /// Ten messages are requested per history load and per earlier-message query.
    /// </summary>
    const int InitMsgCount = 10;
    /// <summary>
    /// Text-item pools come from this object, while the image-item pools below come from the
    /// Content transform.
    /// </summary>
    internal LeftSmallPool leftSmall;
    internal RightSmallPool rightSmall;

    internal LeftSmallPool LeftChatImgSmall;
    internal RightSmallPool RightChatImgSmall;

    internal CanvasGroup group;
    internal Button Btn_Send;
    internal Button Picture_btn;
    internal string TargetYunXinID; //获取对方YunxinID
    internal string TargetYunXinName;
    internal JsonData jsonData;

    internal Transform ChatMessageParent;
    internal ScrollRect ChatMessageScrollRect;
    internal InputField UserInputField;
    internal DialoguePanel dialogue_Panel;
    /// <summary>
    /// Null until a load's end-message callback sets it, and reset on each opening, so
    /// earlier-message queries wait for the new conversation's history.
    /// </summary>
    internal string endMsgTimetag;
    /// <summary>
    /// Armed when the list sits exactly at its top and used up by the next overscroll, so one pull
    /// sends one query.
    /// </summary>
    internal bool canQueryEarlier;

    /// <summary>
    /// Invoked with the target id after every send, without a null check, so a listener must be
    /// attached before anything is sent.
    /// </summary>
    public static Action<string> msgAction;//通知HttpList刷新

    string MyYunxinID;
    string Username;
    internal Text Nametext;
    internal Button ReturnBtn;
    /// <summary>
    /// Shared between calls: UpdateChatInfo overwrites time, body and Imgurl only when the matching
    /// JSON field is non-null.
    /// </summary>
    string time;
    string body;
    string Imgurl;

    /// <summary>
    /// Finds children by fixed hierarchy paths, so renaming them in the prefab breaks these
    /// lookups. Both onEndEdit and the send button call SendChatMsg, and a second call after the
    /// text is cleared does nothing.
    /// </summary>
    void Awake()
    {
        leftSmall = this.GetComponent<LeftSmallPool>();
        rightSmall = this.GetComponent<RightSmallPool>();
        group = this.GetComponent<CanvasGroup>();
        // The DialoguePanel is taken from two levels up the hierarchy.
        dialogue_Panel = this.transform.parent.parent.GetComponent<DialoguePanel>();
        ChatMessageScrollRect = this.GetComponent<ScrollRect>();
        ChatMessageParent = ChatMessageScrollRect.transform.Find("Viewport/Content");

        LeftChatImgSmall = ChatMessageParent.GetComponent<LeftSmallPool>();
        RightChatImgSmall = ChatMessageParent.GetComponent<RightSmallPool>();

        Btn_Send = this.transform.Find("Btn_Send").GetComponent<Button>();
        Picture_btn= this.transform.Find("picture_btn").GetComponent<Button>();
        UserInputField = this.transform.Find("Inputbackground/inputfieldbg/UserInputField").GetComponent<InputField>();
        UserInputField.onEndEdit.AddListener(str=> { SendChatMsg(TargetYunXinID,TargetYunXinName); });
        // Read once here; every message's from_id is compared with it to choose the right-hand
        // pools.
        MyYunxinID = GameFacade.Instance.playManager.userInfo.YunXinAccid ;
        Username = GameFacade.Instance.playManager.userInfo.UerName ;
        Nametext = this.transform.Find("Titlebg/Title/Name").GetComponent<Text>();
        ReturnBtn = this.transform.Find("Titlebg/Title/Return").GetComponent<Button>();
        // Returns every text and image item to its pool, then switches DialoguePanel back to the
        // chat list.
        ReturnBtn.onClick.AddListener(() => {
            RecoveryChatItem(leftSmall,rightSmall);
            RecoveryChatImgItem(LeftChatImgSmall, RightChatImgSmall);
            dialogue_Panel.InitGroup(CanvasGropType.ChatlistGroup);
            dialogue_Panel.eliminateMode = EliminateMode.ChatListMessage;
        });
        ChatMessageScrollRect.onValueChanged.AddListener(pos => { SlideQueryEarlierMsg(ChatMessageScrollRect); });
        Btn_Send.onClick.AddListener(() => { SendChatMsg(TargetYunXinID,TargetYunXinName); });
        Picture_btn.onClick.AddListener(()=> { SendChatImg(TargetYunXinID, TargetYunXinName); });

        // Both static events hold this instance until it is destroyed.
        DialoguePanel.ChatMsgReceiveEntrust += Receivebroadcast;
        GameFacade.OpenChatPanelCallback +=  SetYunXinID;

    }

    /// <summary>
    /// 每次打开都更新YunXinID
    /// </summary>
    /// <param name="yunxinID"></param>
    public void SetYunXinID(string yunxinID,string yunxinName)
    {
        // Runs each time a conversation opens, possibly while another is still shown.
        dialogue_Panel.InitGroup(CanvasGropType.ChatMessageGroup);
        dialogue_Panel.eliminateMode = EliminateMode.ChatMeaasge;
        // Cancels any pending scroll-to-bottom coroutine from the previous conversation.
        StopAllCoroutines();
        TargetYunXinID = yunxinID;
        TargetYunXinName= yunxinName;
        endMsgTimetag = null;
        Nametext.text = yunxinName;
        RecoveryChatItem(leftSmall,rightSmall);
        RecoveryChatImgItem(LeftChatImgSmall, RightChatImgSmall);
        UpdateChatRecordMsg(TargetYunXinID);
    }
 
   
    /// <summary>
    /// 更新历史消息
    /// </summary>
    private void UpdateChatRecordMsg(string YunXinId)
    {
        // The first callback gets message JSON, which is appended at the bottom. The second gets
        // the end message, whose time becomes the starting point for earlier queries.
        dialogue_Panel.LoadHistoryMsg(YunXinId, InitMsgCount, str =>
        {
            jsonData = JsonMapper.ToObject(str);
            UpdateChatInfo(jsonData);
        },
        Endmsg=> {
            JsonData endMsgData = JsonMapper.ToObject(Endmsg);
            endMsgTimetag = endMsgData["time"].ToString();
        }
        );
    }

    ///<summary>
    ///滑动加载更多消息
    ///</summary>
    private void SlideQueryEarlierMsg(ScrollRect scrollRect)
    {
        // A normalized position of 1 is the top, and values above 1 appear only while the list is
        // elastically pulled past its top. For example, reaching 1 arms the flag, and dragging on
        // to 1.05 sends one query and disarms it until the list returns to 1.
        float verticalPos = scrollRect.verticalNormalizedPosition;
        if (verticalPos == 1)
        {
            canQueryEarlier = true;
        }
        //滑动到最顶上并且松手
        if (verticalPos > 1 && canQueryEarlier)
        {
            canQueryEarlier = false;
            QueryEarlierMsg();
        }
    }
    /// <summary>
    /// 查询更早一点的消息
    /// </summary>
    private void QueryEarlierMsg()
    {
        // endMsgTimetag is set by the end-message callback of the previous load, so nothing is
        // queried before this conversation's history has loaded or when it has none.
        if (endMsgTimetag == null) { return; }
        // Results go in at the top without scrolling, and each end message replaces the time tag
        // so the next pull reaches further back. long.Parse throws if the stored time is not
        // numeric.
        dialogue_Panel.QueryMsglogByCustomCondition(TargetYunXinID, InitMsgCount, long.Parse(endMsgTimetag),
            (str) =>
            {
               
                jsonData = JsonMapper.ToObject(str);
                UpdateChatInfo(jsonData, IsLastSibling: false);
            },
            Endmsg => {
                JsonData endMsgData = JsonMapper.ToObject(Endmsg);
                endMsgTimetag = endMsgData["time"].ToString();
            }
            );
    }


    /// <summary>
    /// msg_type "1" is handled as an image, carrying its url in msg_attach, and every other type as
    /// text in msg_body. A from_id equal to the local account selects the right-hand pool.
    /// </summary>
    private   void UpdateChatInfo(JsonData jsonData,bool IsLastSibling = true)
    {

        if (string.Equals(jsonData["msg_type"].ToString() , "1") )
        {
            if (jsonData["time"] != null)
            {
                time = jsonData["time"].ToString();
            }

            if (jsonData["msg_attach"]["url"] !=null)
            {
                Imgurl = jsonData["msg_attach"]["url"].ToString();
            }

            if (jsonData["from_id"].ToString() == MyYunxinID ) 
            {
                SyncLoadImgMessage(RightChatImgSmall, Imgurl, time, IsLastSibling);
            }
            else
            {
                SyncLoadImgMessage(LeftChatImgSmall, Imgurl, time, IsLastSibling);
            }


        }

        else
        {
            if (jsonData["time"] != null)
            {
                time = jsonData["time"].ToString();
            }
            if (jsonData["msg_body"] != null)
            {
                body = jsonData["msg_body"].ToString();
            }

            if (jsonData["from_id"].ToString() == MyYunxinID)
            {
                syncLoadMessage(rightSmall, body, time, IsLastSibling);
            }
            else
            {
                syncLoadMessage(leftSmall, body, time, IsLastSibling);
            }
        }

    }

    /// <summary>
    ///  同步加载聊天item
    /// </summary>
    private void syncLoadMessage(SmallPool smallPool, string contents, string time,bool IsLastSibling=true)
    {
        // Takes a pooled item, fills it and moves it under Content. Appended items scroll the list
        // to the bottom, while earlier ones are placed first and leave the scroll position alone.
        GameObject item = smallPool.GetObject();
        item.SetActive(true);
        ChatItemPrefab chatItem = item.GetComponent<ChatItemPrefab>();
        chatItem.SetContent(contents, TimeMillToStrTime(time));
        item.transform.SetParent(ChatMessageParent);

        if (IsLastSibling)
        {
            item.transform.SetAsLastSibling();
        }
        else
        {
            item.transform.SetAsFirstSibling();
        }

        if (IsLastSibling)
        {
            // 下一帧滚动到最底部
            this.StartCoroutine(UpdateChatMessageScrollRect());
        }
    }

    /// <summary>
    ///  同步加载图片聊天item
    /// </summary>
    private void SyncLoadImgMessage(SmallPool smallPool, string Imgurl, string time, bool IsLastSibling = true)
    {
        // Same placement as syncLoadMessage, but the item loads its image from the url and is also
        // given the DialoguePanel.
        GameObject item = smallPool.GetObject();
        item.SetActive(true);
        ChatImgItem chatImgItem = item.GetComponent<ChatImgItem>();
        chatImgItem.SetUrlAndTime(Imgurl ,TimeMillToStrTime(time), dialogue_Panel);
        item.transform.SetParent(ChatMessageParent);
        if (IsLastSibling)
        {
            item.transform.SetAsLastSibling();
        }
        else
        {
            item.transform.SetAsFirstSibling();
        }

        if (IsLastSibling)
        {
            // 下一帧滚动到最底部
            this.StartCoroutine(UpdateChatMessageScrollRect());
        }
    }


    //消息广播委托
    void Receivebroadcast(string str)
    {
        // Only messages whose from_id matches the open conversation's target are shown, always on
        // the left and appended at the bottom. These locals shadow the shared fields, leaving them
        // unchanged.
        jsonData = JsonMapper.ToObject(str);
        if (string.Equals(jsonData["msg_type"].ToString(), "1"))
        {
            string Imgurl = jsonData["msg_attach"]["url"].ToString();
            string time = jsonData["time"].ToString();
            if (Equals(jsonData["from_id"].ToString(), TargetYunXinID))
            {
                SyncLoadImgMessage(LeftChatImgSmall, Imgurl, time);
            }
        }
        else
        {
            string contents = jsonData["msg_body"].ToString();
            string time = jsonData["time"].ToString();

            if (Equals(jsonData["from_id"].ToString(), TargetYunXinID))
            {
                syncLoadMessage(leftSmall, contents, time);
                Debug.Log("消息广播回调：" + contents);
            }
        }
    }

    /// <summary>
    /// 回收聊天框中的所有聊天小精灵，对应清理事件ChatMeaasge
    /// </summary>

    public void RecoveryChatItem(LeftSmallPool leftsmallPool,RightSmallPool rightSmallPool)
    {
        // Only children carrying ChatItemPrefab are handled, and the item's type picks the pool,
        // with Right going to the right pool and anything else to the left.
        for (int i = 0; i < ChatMessageParent.childCount; i++)
        {
            if (ChatMessageParent.GetChild(i).GetComponent<ChatItemPrefab>() != null)
            {
                //获取ChatMessage下单个Item组件TYPE类型
                if (ChatMessageParent.GetChild(i).GetComponent<ChatItemPrefab>().type == ChatItemType.Right)
                {
                    //获得子物体显示的Message，使其变为隐藏并回收到右对象池中
                    rightSmallPool.RecycleObject(ChatMessageParent.GetChild(i).gameObject);
                }
                else
                {
                    leftsmallPool.RecycleObject(ChatMessageParent.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 回收聊天框中的所有聊天图片，对应清理事件ChatMeaasge
    /// </summary>

    public void RecoveryChatImgItem(LeftSmallPool leftsmallPool, RightSmallPool rightSmallPool)
    {
        // Walks the same children as RecoveryChatItem but picks out image items; the return button
        // and each opening run both so text and image items are both returned to their pools.
        for (int i = 0; i < ChatMessageParent.childCount; i++)
        {
            if (ChatMessageParent.GetChild(i).GetComponent<ChatImgItem>() != null)
            {
                //获取ChatMessage下单个Item组件TYPE类型
                if (ChatMessageParent.GetChild(i).GetComponent<ChatImgItem>().type == ChatItemType.Right)
                {
                    //获得子物体显示的Message，使其变为隐藏并回收到右对象池中
                    rightSmallPool.RecycleObject(ChatMessageParent.GetChild(i).gameObject);
                }
                else
                {
                    leftsmallPool.RecycleObject(ChatMessageParent.GetChild(i).gameObject);
                }
            }
        }
    }

    ///<summary>
    ///发送消息
    ///</summary>
    private void SendChatMsg(string yunxinId, string yunxinName)
    {
        // Empty input is ignored. Otherwise the text is sent, shown at once on the right with the
        // current time, cleared, and the chat list is notified.
        if (!string.IsNullOrEmpty(UserInputField.text))

        {
            dialogue_Panel.Facade.SendMessageToSomeOne(yunxinId, UserInputField.text);
            MessageTransmitShow(rightSmall, UserInputField.text);
            UserInputField.text = string.Empty;
            msgAction(yunxinId);
            // A new contact is added to the recent-contacts dictionary and the whole dictionary is
            // saved, so repeat sends to the same id skip this.
            if (!dialogue_Panel.RecentcontactsDic.ContainsKey(yunxinId))
            {
                dialogue_Panel.RecentcontactsDic.Add(yunxinId, yunxinName);
                dialogue_Panel.Facade.SaveRemoveChatContacts(dialogue_Panel.RecentcontactsDic);
            }
        }
    }

    ///<summary>
    ///发送图片
    ///</summary>
    private void SendChatImg(string yunxinId, string yunxinName)
    {
        // A null photo ends the call. Otherwise the photo shows locally first, and sending needs
        // SendPhotoPath, which is cleared after use so a later call needs a newly set path.
        Texture2D photo= ToolsConfig.Tools.TakeLeafletPhoto();
        if (photo!=null)
        {
            ImgMessageTransmitShow(RightChatImgSmall,photo);
            if (ToolsConfig.Tools.SendPhotoPath == null) { return; }
            dialogue_Panel.Facade.SendPhotoToSomeOne(yunxinId, ToolsConfig.Tools.SendPhotoPath);
            msgAction(yunxinId);

            ToolsConfig.Tools.SendPhotoPath = null;

            if (!dialogue_Panel.RecentcontactsDic.ContainsKey(yunxinId))
            {
                dialogue_Panel.RecentcontactsDic.Add(yunxinId, yunxinName);
                dialogue_Panel.Facade.SaveRemoveChatContacts(dialogue_Panel.RecentcontactsDic);
            }
        }
    }

    ///<summary>
    ///发送消息到消息窗口
    ///</summary>
    private void MessageTransmitShow(SmallPool smallPool, string str)
    {
        // Same as the text item from history, but stamped with the current local time and always
        // appended.
        GameObject item = smallPool.GetObject();
        item.SetActive(true);
        ChatItemPrefab chatItem = item.GetComponent<ChatItemPrefab>();
        chatItem.SetContent(str, TimeMillToStrTime());
        item.transform.SetParent(ChatMessageParent);
        item.transform.SetAsLastSibling();
        // 下一帧滚动到最底部
        this.StartCoroutine(UpdateChatMessageScrollRect());

    }


    ///<summary>
    ///发送图片到消息窗口
    ///</summary>
    private void ImgMessageTransmitShow(SmallPool smallPool, Texture2D texture)
    {
        // Shows the captured texture directly instead of loading it from a url.
        GameObject item = smallPool.GetObject();
        item.SetActive(true);
        ChatImgItem chatItem = item.GetComponent<ChatImgItem>();
        chatItem.SetTextureAndTime(texture,TimeMillToStrTime(), dialogue_Panel);
        item.transform.SetParent(ChatMessageParent);
        item.transform.SetAsLastSibling();
        // 下一帧滚动到最底部
        this.StartCoroutine(UpdateChatMessageScrollRect());

    }

    /// <summary>
    /// 
    /// 更新滚动控件
    ///
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateChatMessageScrollRect()
    {
        // 等待新的Item计算好自己大小后
        yield return new WaitForEndOfFrame();
        // Zero is the bottom. This runs after WaitForEndOfFrame so the new item's size is already
        // counted in the content height.
        ChatMessageScrollRect.verticalNormalizedPosition = 0;
    }
    /// <summary>
    /// 转时间戳
    /// </summary>
    /// <param name="mill"></param>
    /// <returns></returns>
    public static string TimeMillToStrTime(string mill)
    {
        // Milliseconds are added to the 1970 epoch shifted to local time. For example, "60000"
        // gives that local epoch plus one minute, with two spaces between date and time. A
        // non-numeric string throws.
        DateTime startDt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return startDt.AddMilliseconds(long.Parse(mill)).ToString("yyyy-MM-dd  HH:mm:ss");
    }
    /// <summary>
    /// Used for items the local user has just sent, which have no server time yet.
    /// </summary>
    public static string TimeMillToStrTime()
    {
        return DateTime.Now.ToString("yyyy-MM-dd  HH:mm:ss");
    }

    /// <summary>
    /// Removes both static subscriptions made in Awake, so a destroyed panel no longer gets
    /// callbacks.
    /// </summary>
    private void OnDestroy()
    {
        GameFacade.OpenChatPanelCallback -= SetYunXinID;
        DialoguePanel.ChatMsgReceiveEntrust -= Receivebroadcast;
    }
}
