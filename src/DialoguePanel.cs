/*
 * Runs the messaging screen, which has a tab for system notices and a tab for chat contacts that
 * opens a conversation view. LoadYunXin starts the chat session with callbacks for incoming
 * messages, login and being kicked out, then starts polling notices. Each notice request sends the
 * last known muid, and its response both adds notice items and moves that muid forward. Contacts
 * live in RecentcontactsDic, which is saved through the facade, while ChatboxNameList tracks which
 * contact ids already have a list item. The eliminate button clears whatever the current mode
 * points at, but only after a confirmation panel.
 */
using DG.Tweening;
using LitJson;
using LX.Common.Threading;
using NIM;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialoguePanel : BasePanel {
	/// <summary>
	/// Chooses what the eliminate button clears. The two tab buttons set it, and it is reset to
	/// ChatListMessage after a conversation is cleared.
	/// </summary>
	internal EliminateMode eliminateMode;
	internal CanvasGroup group;
	internal Button Btn_Homepage;
	internal Button Btn_Order;
	internal Button Btn_UserInfo;
	internal Button Btn_ChatMessage;
	internal Text text_ChatMessage;
	internal Image img_ChatMessage;
	internal Button Btn_PromptMessage;
	internal Text text_PromptMessage;
	internal Image img_PromptMessage;
	internal CanvasGroup ChatMessageGroup;
	internal CanvasGroup PromptMessageGroup;
	internal ScrollRect PromptMessageScroll;
	internal CanvasGroup ChatlistGroup;
	private const string head = "Img_Bg/";
	/// <summary>
	/// Relative endpoint for notice queries, handed to the facade's OnNetworkAccess.
	/// </summary>
	internal string NoticeMsgUrl = "user/user_message";
	private const string filename = "userinfo.dat";
	internal SmallPool PromptMessagepool;
	internal SmallPool ChatlistPool;
	internal LeftSmallPool LeftChatpool;
	internal RightSmallPool RightChatpool;
	internal Transform PromptMessagepoolParent;
	internal Transform ChatlistPoolParent;
	internal Transform ChatMessageParent;
	internal JsonData NoticejsonData;
	internal JsonData ChatMsgjsonData;
	/// <summary>
	/// Holds the muid of the newest notice received. It is sent as lastmuid on each poll and saved
	/// to userinfo.dat when notices are cleared.
	/// </summary>
	internal int NoticeMsgCount;
	/// <summary>
	/// Maps a contact id to its display nick. Every change to it is followed by
	/// SaveRemoveChatContacts so the saved list stays the same as this one.
	/// </summary>
	internal Dictionary<string, string> RecentcontactsDic = new Dictionary<string, string>();
	internal User.UserInfo.ChatRecord chatRecord;
	internal List<CanvasGroup> canvasGroups = new List<CanvasGroup>();
	internal Button EliminateBtn;
	/// <summary>
	/// Contact ids that already have a chat list item, used to stop a second message from the same
	/// sender adding a duplicate item.
	/// </summary>
	internal List<string> ChatboxNameList = new List<string>();
	private Transform ShowImgPanel;
	private RawImage showRaw;
	private Button showRawBtn;
	/// <summary>
	/// Static hook that gets the raw JSON of every incoming chat message, after the contact list
	/// has been updated.
	/// </summary>
	public static Action<string> ChatMsgReceiveEntrust;
	private void Awake() {
		// All lookups below follow a fixed prefab hierarchy, so renaming a child object makes Find
		// return null and the GetComponent calls then throw.
		this.EliminateBtn = this.transform.Find("Img_Bg/Btn_Eliminate").GetComponent<Button>();
		this.RecentcontactsDic = new Dictionary<string, string>();
		this.group = base.GetComponent<CanvasGroup>();
		this.PromptMessagepool = base.GetComponent<SmallPool>();
		this.Btn_Homepage = this.transform.Find("Img_Bg/Btn_List/Btn_List/Btn_Homepage").GetComponent<Button>();
		this.Btn_Order = this.transform.Find("Img_Bg/Btn_List/Btn_List/Btn_Order").GetComponent<Button>();
		this.Btn_UserInfo = this.transform.Find("Img_Bg/Btn_List/Btn_List/Btn_UserInfo").GetComponent<Button>();
		this.Btn_ChatMessage = this.transform.Find("Img_Bg/ChatType/Btn_ChatMessage").GetComponent<Button>();
		this.img_ChatMessage = this.Btn_ChatMessage.GetComponent<Image>();
		this.text_ChatMessage = this.Btn_ChatMessage.GetComponentInChildren<Text>();
		this.Btn_PromptMessage = this.transform.Find("Img_Bg/ChatType/Btn_PromptMessage").GetComponent<Button>();
		this.text_PromptMessage = this.Btn_PromptMessage.GetComponentInChildren<Text>();
		this.img_PromptMessage = this.Btn_PromptMessage.GetComponent<Image>();
		this.ChatMessageGroup = this.transform.Find("Img_Bg/ChatMessageGroup").GetComponent<CanvasGroup>();
		this.PromptMessageGroup = this.transform.Find("Img_Bg/PromptMessageGroup").GetComponent<CanvasGroup>();
		this.PromptMessageScroll = this.PromptMessageGroup.GetComponent<ScrollRect>();
		this.ChatlistGroup = this.transform.Find("Img_Bg/Chatlist").GetComponent<CanvasGroup>();
		// InitGroup hides every group in this list before it shows one, so a panel left out of the
		// list would stay visible under the others.
		this.canvasGroups.Add(this.PromptMessageGroup);
		this.canvasGroups.Add(this.ChatlistGroup);
		this.canvasGroups.Add(this.ChatMessageGroup);
		this.PromptMessagepoolParent = this.PromptMessageGroup.transform.Find("Viewport/Content");
		this.ChatlistPoolParent = this.ChatlistGroup.transform.Find("Viewport/Content");
		this.ChatMessageParent = this.ChatMessageGroup.transform.Find("Viewport/Content");
		this.ChatlistPool = this.ChatlistGroup.GetComponent<SmallPool>();
		this.LeftChatpool = this.ChatMessageGroup.GetComponent<LeftSmallPool>();
		this.RightChatpool = this.ChatMessageGroup.GetComponent<RightSmallPool>();
		this.Btn_ChatMessage.onClick.AddListener(delegate {
			this.InitGroup(CanvasGropType.ChatlistGroup);
			this.img_ChatMessage.enabled = true;
			this.text_ChatMessage.color = new Color(1f, 1f, 1f, 1f);
			this.img_PromptMessage.enabled = false;
			// The inactive tab gets a reddish text colour and the active tab gets white text with
			// its highlight image turned on.
			this.text_PromptMessage.color = new Color(1f, 0.42352942f, 0.3764706f);
			this.eliminateMode = EliminateMode.ChatListMessage;
		} );
		this.Btn_PromptMessage.onClick.AddListener(delegate {
			this.InitGroup(CanvasGropType.PromptMessageGroup);
			this.img_ChatMessage.enabled = false;
			this.text_ChatMessage.color = new Color(1f, 0.42352942f, 0.3764706f);
			this.img_PromptMessage.enabled = true;
			this.text_PromptMessage.color = new Color(1f, 1f, 1f, 1f);
			this.eliminateMode = EliminateMode.TipsMessage;
		} );
		this.EliminateBtn.onClick.AddListener(delegate {
			switch (this.eliminateMode) {
			case EliminateMode.TipsMessage:
				this.ConfirmationInterface(this.eliminateTipsMessage, "您将清空所有提示消息是否继续");
				break;

			// Clearing one conversation first returns the view to the chat list and sets the mode
			// back to the list, so the next press clears the whole list.
			case EliminateMode.ChatMeaasge:
				this.InitGroup(CanvasGropType.ChatlistGroup);
				this.eliminateMode = EliminateMode.ChatListMessage;
				this.ConfirmationInterface(this.eliminateChatMessage, "您将清空与“" + this.ChatMessageGroup.GetComponent<ShowChatPanel>().TargetYunXinName + "”的所有消息是否继续");
				break;

			case EliminateMode.ChatListMessage:
				this.ConfirmationInterface(this.eliminateChatListMessage, "您将清空列表中所有消息是否继续");
				break;

			default:
				return;
			}
		} );
		this.Btn_UserInfo.onClick.AddListener(delegate {
			Facade.uIManager.PushPanel(UIPanelType.UserInfoPanel, null, null, null, null, true, null);
		} );
		this.Btn_Order.onClick.AddListener(delegate {
			Facade.uIManager.PushPanel(UIPanelType.OrderPanel, null, null, null, null, true, null);
		} );
		this.Btn_Homepage.onClick.AddListener(delegate {
			Facade.uIManager.PushPanel(UIPanelType.HomePanel, null, null, null, null, true, null);
		} );
		this.ShowImgPanel = this.transform.Find("Img_Bg/ShowImg");
		this.showRaw = this.ShowImgPanel.GetComponentInChildren<RawImage>();
		this.showRawBtn = this.ShowImgPanel.GetComponent<Button>();
		this.showRawBtn.onClick.AddListener(delegate {
			// Shrinks the viewer to zero over 0.1s and drops the texture only after the tween
			// ends, so the image stays visible while it shrinks.
			this.ShowImgPanel.DOScale(0f, 0.1f).OnComplete(delegate {
				this.showRaw.texture = null;
			});
		} );
	}

	/// <summary>
	/// Fits the image to the screen width and keeps its aspect ratio. For example, a 540x960
	/// texture on a 1080-wide screen gives scale 2 and height 1920.
	/// </summary>
	public void ShowImgTexture(Texture texture) {
		float screenWidth = Screen.width;
		float scale = screenWidth / texture.width;
		float height = scale * texture.height;
		Debug.Log(Screen.width + "----" + height);
		this.showRaw.texture = texture;
		this.showRaw.rectTransform.sizeDelta = new Vector2(Screen.width, height);
		this.ShowImgPanel.DOScale(1f, 0.1f);
	}

	internal void LoadYunXin() {
		// The account id and token come from the saved user info. The three callbacks run on each
		// message received, on login and on being kicked out.
		this._facade.InitYunXin(this._facade.playManager.userInfo.YunXinAccid, this._facade.playManager.userInfo.YunXinToken, this.MsgReceivedCallback, this.LoginInitChatRecord, this.OnKickedout);
		// Polling resumes from the muid saved last time, so notices cleared earlier are not
		// fetched again.
		this.NoticeMsgCount = this._facade.playManager.userInfo.NoticeMsgCount;
		this.QueryNoticeMsg();
	}

	private void QueryNoticeMsg() {
		this.NetWorkQueryNoticeMsg(this.QueryNoticeMsgCallback, this.NoticeMsgCount);
	}

	private void QueryNoticeMsgCallback(string json) {
		Debug.Log(json);
		this.NoticejsonData = JsonMapper.ToObject(json);
		// Items are added and the muid moved forward only when ISReturnValue accepts the response.
		// Either way, polling continues.
		if (this._facade.ISReturnValue(json)) {
			this.NoticeMsgCount = this.QueryNoticeMsgCount(this.PromptMessagepoolParent);
		}
		// Each poll ends in this callback, and the IsInvoking check keeps it from starting a
		// second 30-second repeat on top of the first.
		if (!base.IsInvoking("QueryNoticeMsg")) {
			base.InvokeRepeating("QueryNoticeMsg", 30f, 30f);
		}
	}

	private int QueryNoticeMsgCount(Transform pos) {
		// The first entry's muid becomes the next lastmuid, so the code treats data[0] as the
		// newest notice. It reads data[0] without checking, so the response must hold at least one
		// entry.
		this.NoticeMsgCount = int.Parse(this.NoticejsonData["data"][0]["muid"].ToString());
		for (int i = 0; i < this.NoticejsonData["data"].Count; i++) {
			GameObject notice = this.PromptMessagepool.GetObject();
			notice.SetActive(true);
			notice.transform.SetParent(pos, false);
			notice.transform.SetAsLastSibling();
			notice.GetComponent<Notice>().SetContent(this.NoticejsonData["data"][i]["content"].ToString(), this.NoticejsonData["data"][i]["creattime"].ToString());
			// Resets the content position after each item is added so the list view returns to its
			// start.
			this.PromptMessageScroll.content.localPosition = Vector3.one;
		}
		return this.NoticeMsgCount;
	}

	private void NetWorkQueryNoticeMsg(UnityAction<string> noticeJson, int lastMuid) {
		WWWForm form = new WWWForm();
		form.AddField("lastmuid", lastMuid);
		form.AddField("uid", this._facade.playManager.userInfo.Uid);
		form.AddField("typeid", this._facade.playManager.typeID);
		form.AddField("type", "user");
		this._facade.OnNetworkAccess(this.NoticeMsgUrl, form, noticeJson, false);
	}

	/// <summary>
	/// Returns every notice item to its pool, for example when the account is kicked out.
	/// </summary>
	private void ClearQueryNoticeMsg() {
		for (int i = 0; i < this.PromptMessagepoolParent.childCount; i++) {
			this.PromptMessagepool.RecycleObject(this.PromptMessagepoolParent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Expects JSON with from_id, from_nick, msg_type and msg_body.
	/// </summary>
	private void MsgReceivedCallback(string str) {
		this.ChatMsgjsonData = JsonMapper.ToObject(str);
		string fromId = this.ChatMsgjsonData["from_id"].ToString();
		string fromNick = this.ChatMsgjsonData["from_nick"].ToString();
		// A sender that is new to this session gets a list item. The sender is stored and saved
		// only if it is not already a saved contact, and a nick saved earlier is kept over the
		// incoming one.
		if (!this.ChatboxNameList.Contains(fromId)) {
			if (!this.RecentcontactsDic.ContainsKey(fromId)) {
				this.RecentcontactsDic.Add(fromId, fromNick);
				this._facade.SaveRemoveChatContacts(this.RecentcontactsDic);
			}
			this.InitChatList(fromId, this.RecentcontactsDic[fromId]);
		}
		if (DialoguePanel.ChatMsgReceiveEntrust != null) {
			DialoguePanel.ChatMsgReceiveEntrust(str);
		}
		// A message type of "1" shows a fixed image label instead of the body. A toast appears
		// only when another panel is in front.
		if (string.Equals(this.ChatMsgjsonData["msg_type"].ToString(), "1")) {
			if (Facade.uIManager.CurrentPanel != UIPanelType.DialoguePanel) {
				Facade.ShowMessage("图片");
			}
		} else if (Facade.uIManager.CurrentPanel != UIPanelType.DialoguePanel) {
			Facade.ShowMessage(this.ChatMsgjsonData["msg_body"].ToString());
		}
	}

	private void OnKickedout() {
		this.ClearQueryNoticeMsg();
		this.ClearChatMessageList();
		// OnKickedoutCallback is passed in two argument positions of PushPanel, so either way of
		// closing the prompt signs out.
		this._uIManager.PushPanel(UIPanelType.ConfirmPanel, null, null, this.OnKickedoutCallback, "您的账号已在别处登录，请注意是否本人操作", false, this.OnKickedoutCallback);
	}

	private void OnKickedoutCallback() {
		Facade.playManager.CancellationAccount();
		Facade.QuitYunXin(NIMLogoutType.kNIMLogoutKickout);
	}

	private void LoginInitChatRecord() {
		this.ClearChatMessageList();
		this.RecentcontactsDic = new Dictionary<string, string>();
		// Chat history is stored per user in persistentDataPath under the YunXin account id with a
		// .dat extension. A missing file leaves the contact list empty.
		if (File.Exists(Application.persistentDataPath + "/" + this._facade.playManager.userInfo.YunXinAccid + ".dat")) {
			this.chatRecord = this._facade.playManager.JsonDeserialize<User.UserInfo.ChatRecord>(Application.persistentDataPath + "/" + this._facade.playManager.userInfo.YunXinAccid + ".dat");
			// A saved record with no contact map falls back to the empty dictionary made just
			// above.
			this.RecentcontactsDic = this.chatRecord.RecentContactID ?? this.RecentcontactsDic;
			if (this.RecentcontactsDic != null) {
				foreach (KeyValuePair<string, string> contact in this.RecentcontactsDic) {
					this.InitChatList(contact.Key, contact.Value);
				}
			}
		}
	}

	private void InitChatList(string yunxinID, string yunxinName) {
		GameObject chatItem = this.ChatlistPool.GetObject();
		chatItem.SetActive(true);
		chatItem.transform.SetParent(this.ChatlistPoolParent, false);
		// The item is named after the contact id so DeleteChatContacts can later find it with Find
		// by that name.
		chatItem.name = yunxinID;
		this.ChatboxNameList.Add(chatItem.name);
		chatItem.GetComponent<ChatBox>().SetYunXinID(yunxinID, yunxinName, this, this.ChatMessageGroup);
	}

	public void LoadHistoryMsg(string yunxinid, int limit, UnityAction<string> unityAction, UnityAction<string> Endmsg = null) {
		this._facade.LoadMessage(yunxinid, limit, unityAction, Endmsg);
	}

	public void QueryMsglogByCustomCondition(string accountID, int limit, long msgAnchorTimetag, UnityAction<string> unityAction = null, UnityAction<string> Endmsg = null) {
		this._facade.QueryMsglogByCustomCondition(accountID, limit, msgAnchorTimetag, unityAction, Endmsg);
	}

	public void InitGroup(CanvasGropType canvasGropType) {
		for (int i = 0; i < this.canvasGroups.Count; i++) {
			this.canvasGroups[i].alpha = 0f;
			this.canvasGroups[i].blocksRaycasts = false;
		}
		switch (canvasGropType) {
		case CanvasGropType.PromptMessageGroup:
			this.PromptMessageGroup.alpha = 1f;
			this.PromptMessageGroup.blocksRaycasts = true;
			break;

		case CanvasGropType.ChatlistGroup:
			this.ChatlistGroup.alpha = 1f;
			this.ChatlistGroup.blocksRaycasts = true;
			break;

		case CanvasGropType.ChatMessageGroup:
			this.ChatMessageGroup.alpha = 1f;
			this.ChatMessageGroup.blocksRaycasts = true;
			break;
		}
	}

	/// <summary>
	/// Null removes every contact, while an id removes just that one. Both paths save the contact
	/// map and keep ChatboxNameList in step with it.
	/// </summary>
	private void DeleteChatContacts(string yunxinID = null) {
		if (yunxinID == null) {
			for (int i = 0; i < this.ChatlistPoolParent.childCount; i++) {
				this.ChatlistPool.RecycleObject(this.ChatlistPoolParent.GetChild(i).gameObject);
			}
			this.RecentcontactsDic.Clear();
			this._facade.SaveRemoveChatContacts(this.RecentcontactsDic);
			this.ChatboxNameList.Clear();
			return;
		}
		Transform chatItem = this.ChatlistPoolParent.Find(yunxinID);
		if (chatItem != null) {
			this.ChatlistPool.RecycleObject(chatItem.gameObject);
		}
		this.RecentcontactsDic[yunxinID] = null;
		this.RecentcontactsDic.Remove(yunxinID);
		this._facade.SaveRemoveChatContacts(this.RecentcontactsDic);
		this.ChatboxNameList.Remove(yunxinID);
	}

	/// <summary>
	/// Deletes the local list entry only after the facade reports that the messages were cleared,
	/// and only for a saved contact. The deletion goes through Dispatcher.Run instead of running
	/// inside the facade callback.
	/// </summary>
	private void ClearMsg(string yunxinID) {
		this._facade.ClearMsg(yunxinID, delegate {
			if (this.RecentcontactsDic.ContainsKey(yunxinID)) {
				Dispatcher.Run(delegate {
					this.DeleteChatContacts(yunxinID);
				});
			}
		});
	}

	private void ClearAllMsg() {
		this._facade.ClearAllMsg(delegate {
			Dispatcher.Run(delegate {
				this.DeleteChatContacts(null);
			});
		});
	}

	private void ClearChatMessageList() {
		for (int i = 0; i < this.ChatlistPoolParent.childCount; i++) {
			this.ChatlistPool.RecycleObject(this.ChatlistPoolParent.GetChild(i).gameObject);
		}
		this.ChatboxNameList.Clear();
	}

	private void ConfirmationInterface(UnityAction unityAction, string tips) {
		this._uIManager.PushPanel(UIPanelType.ConfirmPanel, null, null, unityAction, tips, false, null);
	}

	/// <summary>
	/// Saves the current muid into user info, so the cleared notices are not loaded again on the
	/// next login.
	/// </summary>
	private void eliminateTipsMessage() {
		for (int i = 0; i < this.PromptMessagepoolParent.childCount; i++) {
			this.PromptMessagepool.RecycleObject(this.PromptMessagepoolParent.GetChild(i).gameObject);
		}
		this._facade.playManager.userInfo.NoticeMsgCount = this.NoticeMsgCount;
		this._facade.playManager.JsonSerialize<User.UserInfo.UserInfo>(this._facade.playManager.userInfo, Application.persistentDataPath + "/userinfo.dat");
	}

	private void eliminateChatMessage() {
		this.eliminateMode = EliminateMode.ChatListMessage;
		this.ClearMsg(this.ChatMessageGroup.GetComponent<ShowChatPanel>().TargetYunXinID);
	}

	private void eliminateChatListMessage() {
		this.ClearAllMsg();
	}

	/// <summary>
	/// Hands this panel to the UI manager so the manager can reach it.
	/// </summary>
	public override void OnEnter() {
		base.OnEnter();
		this.group.alpha = 1f;
		this.group.blocksRaycasts = true;
		this._uIManager.InitDialoguePanel(this);
	}

	public override void OnPause() {
		base.OnPause();
		this.group.alpha = 0f;
		this.group.blocksRaycasts = false;
	}

	public override void OnResume() {
		base.OnResume();
		this.group.alpha = 1f;
		this.group.blocksRaycasts = true;
	}

	public override void OnExit() {
		base.OnExit();
		this.group.alpha = 0f;
		this.group.blocksRaycasts = false;
	}

	/// <summary>
	/// Logs out of YunXin with the app-exit type whenever this component is disabled.
	/// </summary>
	private void OnDisable() {
		Facade.QuitYunXin(NIMLogoutType.kNIMLogoutAppExit);
	}
}
