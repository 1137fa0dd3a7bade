/*
 * Drives one row of a conversation list: it shows a contact's name and a preview of the latest
 * message, and opens the chat when clicked. SetYunXinID must run after Awake to bind the row to a
 * target id, a DialoguePanel and a CanvasGroup, and it triggers the first preview load. After that
 * the row listens to two static events. When one of them names this row's target, the row reloads
 * its preview through DialoguePanel.LoadHistoryMsg and moves itself to the top of its parent.
 * DateStringFromNow turns a millisecond timestamp into a relative-time label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using LitJson;

public class ChatBox : MonoBehaviour
{
    internal RawImage HeadportraitRawimg;
    internal Text usernameText;
    internal Text LatelyMsgText;
    internal Button OpenchatBtn;
    internal string TargetYunXinId;
    internal string TargetYunXinName;

    internal DialoguePanel dialoguePanel;

    internal CanvasGroup ChatMessageGroup;
    internal JsonData jsonData;
    public static Action<string, string> OpenShowChatPanel;
    private GameFacade facade;

    private string historyMsg;
    void Awake()
    {
        facade = GameFacade.Instance;
        OpenchatBtn = GetComponent<Button>();
        HeadportraitRawimg = transform.Find("HeadportraitRawimg").GetComponent<RawImage>();
        usernameText = transform.Find("usernameText").GetComponent<Text>();
        LatelyMsgText = transform.Find("LatelyMsg").GetComponent<Text>();
        // The handler uses dialoguePanel, which only SetYunXinID assigns. It hides the avatar's
        // first child again after Receivebroadcast showed it.
        OpenchatBtn.onClick.AddListener(() => {
            facade.OpenChatPanel(TargetYunXinId,TargetYunXinName);
            HeadportraitRawimg.transform.GetChild(0).gameObject.SetActive(false);
            dialoguePanel.eliminateMode = EliminateMode.ChatMeaasge;
        });
        // Both events are static, so every live ChatBox hears each notification and filters it by
        // its own target id. OnDestroy removes these handlers so destroyed rows are not called.
        ShowChatPanel.msgAction += MsgCallBack;
        DialoguePanel.ChatMsgReceiveEntrust += Receivebroadcast;
    }
    //调用SetYunXinId前，yunXinCharter已完成账户初始化
    public void SetYunXinID(string yunxinID,string yunxinName, DialoguePanel dialogue,CanvasGroup chatmessagegroup)
    {
        // The target is also written to the shared facade.xinManager, so after several rows are
        // set up it holds the values of the last row set.
        facade.xinManager.TargetYunXinId = yunxinID;
        facade.xinManager.TargetYunXinName = yunxinName;
        TargetYunXinId = yunxinID;
        TargetYunXinName = yunxinName;
        usernameText.text = TargetYunXinName;
        Debug.Log("生成聊天："+ TargetYunXinName);
        dialoguePanel = dialogue;
        ChatMessageGroup = chatmessagegroup;
        // This call comes last because it needs dialoguePanel and TargetYunXinId assigned above.
        ShowLatelyMsg();
    }
    /// <summary>
    /// 显示最新消息
    /// </summary>
    private void ShowLatelyMsg()
    {
        dialoguePanel.LoadHistoryMsg(TargetYunXinId, 1,str=> {
            historyMsg = str;
            // A result without a msg_body key is not parsed and is shown as the image placeholder
            // label.
            if (str.Contains("msg_body") == false)
            {
                LatelyMsgText.text = "[图片]";
                return;
            }
            jsonData = JsonMapper.ToObject(str);
            string msgString = jsonData["msg_body"].ToString();
            Debug.Log(msgString);
            // A 20-character message shows its first 15 characters followed by "...". A message of
            // 15 characters or fewer is shown whole.
            if (msgString.Length > 15)
            {
                LatelyMsgText.text = msgString.Substring(0, 15) + "...";
            }
            else
            {
                LatelyMsgText.text = msgString;
            }
        }, null);
    }


    /// <summary>
    /// 监听接收到聊天记录
    /// </summary>
    private void Receivebroadcast(string str)
    {
        jsonData = JsonMapper.ToObject(str);
        // Every broadcast is parsed by every row. Only the row whose target equals from_id moves
        // to the first sibling position, reloads its preview and shows the avatar's first child.
        if (jsonData["from_id"].ToString() == TargetYunXinId)
        {
            transform.SetAsFirstSibling();
            ShowLatelyMsg();
            HeadportraitRawimg.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void MsgCallBack(string callback)
    {
        // This is object.Equals, which compares the two strings by value.
        if (Equals(callback, TargetYunXinId))
        {
            ShowLatelyMsg();
            transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// 传入的时间戳再作当前时间差
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public string DateStringFromNow(string dt)
    {
        // The epoch is converted to local time so that the elapsed span can be compared against
        // DateTime.Now, which is also local.
        DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        // Appending four zeros multiplies milliseconds by 10000 to get 100-nanosecond ticks:
        // "1500" becomes 15000000 ticks, which is 1.5 seconds. Non-digit input makes long.Parse
        // throw.
        long lTime = long.Parse(dt + "0000");
        TimeSpan toNow = new TimeSpan(lTime);

        DateTime targetAdd = time.Add(toNow);
        TimeSpan ts = DateTime.Now - targetAdd;

        // The checks run from the largest span down and the first match wins, so 45 days gives
        // 1个月前 and 3.5 days gives 3天前.
        if (ts.TotalDays > 90)
        {
            return "3个月前";
        }
        if (ts.TotalDays > 60)
        {
            return "2个月前";
        }
        if (ts.TotalDays > 30)
        {
            return "1个月前";
        }
        if (ts.TotalDays > 14)
        {
            return "2周前";
        }
        if (ts.TotalDays > 7)
        {
            return "1周前";
        }

        // The comparisons are strict, so exactly one day falls through to 24小时前 and exactly one
        // minute becomes 60秒前.
        if (ts.TotalDays > 1)
        {
            return string.Format("{0}天前", (int)Math.Floor(ts.TotalDays));
        }
        if (ts.TotalHours > 1)
        {
            return string.Format("{0}小时前", (int)Math.Floor(ts.TotalHours));
        }
        if (ts.TotalMinutes > 1)
        {
            return string.Format("{0}分钟前", (int)Math.Floor(ts.TotalMinutes));
        }
        if (ts.TotalSeconds >= 1)
        {
            return string.Format("{0}秒前", (int)Math.Floor(ts.TotalSeconds));
        }

        // This is reached for spans under one second, including timestamps later than now, which
        // give a negative span.
        return "1秒前";
    }

    void OnDestroy()
    {
        ShowChatPanel.msgAction -= MsgCallBack;
        DialoguePanel.ChatMsgReceiveEntrust -= Receivebroadcast;
    }
}
