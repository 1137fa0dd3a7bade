using System;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using User.Yunxin;
using NIM;

/// <summary>
/// Thin wrapper around YunXinUserData. Building one logs in and starts the message
/// listeners.
/// </summary>
public sealed class YunXinManager {

    public YunXinManager(string accid, string token, Action<string> ReceivedCallback,Action LoadHistoryMsgCallback,Action KickedoutCallback)
    {
        // The app data path is set up before login.
        YunXinUserData.InitApp(YunXinUserData.AppDataPath(string.Empty));
        YunXinUserData.LoginApp(accid, token, LoadHistoryMsgCallback);
        YunXinUserData.RegisterKickoutCallback(KickedoutCallback);
        // The kick-out and auto-login callbacks are registered right after login is started.
        YunXinUserData.RegisterAutoLoginCallback();
        // ReceivedCallback is stored before the receive listener is turned on, so it is in place
        // when messages start arriving.
        YunXinUserData.MessageRecived.ReceivedCallback = ReceivedCallback;
        YunXinUserData.MessageRecived.OnReceiveMessageHandleListener();
        YunXinUserData.MessageSend.OnSendMessageListener();
    }

    public string TargetYunXinId;

    public string TargetYunXinName;
    /// <summary>
    /// 发送图片 给想要发送的人
    /// </summary>
    /// <param name="accid"></param>
    public void SendPhotoToSomeOne(string accid,string imgPath)
    {
        YunXinUserData.MessageSend.MessageImg(accid, imgPath);
    }

    /// <summary>
    /// 发送文字，给想要发送的人
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="message"></param>
    public void SendMessageToSomeOne(string accid,string message)
    {
        // Text is only sent once UserAccount is set. Otherwise the call does nothing and reports
        // nothing.
        if (!string.IsNullOrEmpty(YunXinUserData.UserAccount))
        {
            YunXinUserData.MessageSend.MessageText(accid, message);
        }
     
    }

    /// <summary>
    /// 加载该账号的聊天记录
    /// </summary>
    /// <param name="accid"></param>
    /// <param name="limit"></param>
    /// <param name="callback"></param>
    /// <param name="Endmsg"></param>
    public void LoadMessage(string accid, int limit,UnityAction<string> callback = null, UnityAction<string> Endmsg = null)
    {
        // Both callbacks are optional and are passed through as given.
        YunXinUserData.ChatsRecord.MessageRecord(accid,limit,callback,Endmsg);
    }

    public void ClearMsg(string yunxinaccID,UnityAction unityAction)
    {
        YunXinUserData.ChatsRecord.ClearMsg(yunxinaccID, unityAction);
    }

    public void ClearAllMsg(UnityAction unityAction)
    {
        YunXinUserData.ChatsRecord.ClearAllMsg(unityAction);
    }

    /// <summary>
    /// 加载更多消息
    /// </summary>
    /// <param name="accountID">accid</param>
    /// <param name="limit">加载数量</param>
    /// <param name="msgAnchorTimetag">记录锚点</param>
    /// <param name="unityAction">每条记录的回调</param>
    /// <param name="Endmsg">本次加载完成后当前会话的可查询到最新的会话记录时间戳（onFindListener 回调 count == 0 同样需要刷新这个参数）</param>
    public void QueryMsglogByCustomCondition(string accountID, int limit, long msgAnchorTimetag, UnityAction<string> unityAction = null, UnityAction<string> Endmsg = null)
    {
        YunXinUserData.ChatsRecord.QueryMsglogByCustomCondition(accountID, limit, msgAnchorTimetag, unityAction, Endmsg);
    }

    /// <summary>
    /// 注销云信
    /// </summary>
    public void QuitYunXin(NIM.NIMLogoutType nIMLogoutType)
    {
        // Both listeners are cancelled before logout.
        YunXinUserData.MessageRecived.OnReceiveMessageHandleCancel();
        YunXinUserData.MessageSend.OnSendMessageListenerCancel();
        YunXinUserData.DoLogout(nIMLogoutType);
    }

}
