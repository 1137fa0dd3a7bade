/*
 * Wraps the NIM SDK for one-to-one chat: data folder choice, start-up, login and logout,
 * disconnect and multi-device notices, sending text and image messages, receiving messages, and
 * reading or deleting message history. Everything is static and shared, including the logged-in
 * account, the single MessagePanel used for status text, and the caller delegates that SDK events
 * later invoke. SDK callbacks mostly hand their work to Dispatcher.Run instead of touching panels
 * or caller delegates inline. The listener and register methods only attach handlers, so they must
 * run before the events they are meant to catch, and each add should be paired with its cancel.
 */
using LitJson;
using LX.Common.Threading;
using NIM;
using NIM.Messagelog;
using NIM.Session;
using NimUtility.Json;
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace User.Yunxin
{
    internal sealed class YunXinUserData 
    {
         /// <summary>
         /// Passed as the app key on every ClientAPI.Login call made by LoginApp.
         /// </summary>
         private const string AppKey = "YOUR_APP_KEY";
         private const string AppSecret = "YOUR_APP_SECRET";
        /// <summary>
        /// One panel shared by the outer class and the nested classes; status text for init, login,
        /// logout, kicks and send results all goes to it.
        /// </summary>
        private static MessagePanel message = new MessagePanel();
        /// <summary>
        /// Set by LoginApp before the login request goes out, so HandleLoginResult can log the
        /// account on success; UserAccount reads and writes this same field.
        /// </summary>
        private static string _userAccount = null;

        internal static string UserAccount { get => _userAccount; set => _userAccount = value; }



        /// <summary>
        /// Returns the SDK's init result so the caller can decide whether to go on to login; the
        /// status message is shown synchronously, without Dispatcher.Run.
        /// </summary>
        internal static bool InitApp(string appDataPath)
        {
            // Init runs once; the message, the log and the return value all show its result.
            bool inited = ClientAPI.Init(appDataPath, string.Empty);
            message.ShowMessageSync(inited ? "初始化成功" : "初始化失败");
            Debug.Log(inited ? "初始化成功" : "初始化失败");
            return inited;
        }

        /// <summary>
        /// Picks a per-platform SDK data folder only when the argument is null or empty; on a
        /// platform that none of the branches covers, the empty or null input is returned as it
        /// came.
        /// </summary>
        internal static string AppDataPath(string _appDataPath)
        {



            // A path is built only when none is given; a non-empty argument is passed through.
            if (string.IsNullOrEmpty(_appDataPath))
            {

                // iOS uses a subfolder of persistentDataPath.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _appDataPath = Application.persistentDataPath + "/NimUnityDemo";
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    var defaultName = "com.netease.nim_unity_android_demo";
                    // Android prefers a folder under /sdcard when that directory exists, and
                    // otherwise falls back to persistentDataPath with the same folder name.
                    if (System.IO.Directory.Exists("/sdcard"))
                    {
                        _appDataPath = System.IO.Path.Combine("/sdcard", defaultName);
                    }
                    else
                    {
                        _appDataPath = System.IO.Path.Combine(Application.persistentDataPath, defaultName);
                    }
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    // A relative path, so on Windows the folder is resolved against the process
                    // working directory.
                    _appDataPath = "NimUnityDemo";
                }
                Debug.Log("AppDataPath:" + _appDataPath);

                return _appDataPath;
            }
            else
            {
                return _appDataPath;
            }

        }

        /// <summary>
        /// Starts an asynchronous login; the result arrives in HandleLoginResult, which runs the
        /// given action only after a successful login step.
        /// </summary>
        internal static void LoginApp(string Account, string Token, Action action)
        {
             // Stored first so the account is known to UserAccount and to the success log before
             // any login result can arrive.
             _userAccount= Account;

            Debug.Log("开始登陆环节");
            ClientAPI.Login(AppKey, Account, Token, (result) => HandleLoginResult(result));
            // Kept in a static field, so a later LoginApp call replaces the action an earlier one
            // registered.
            LoadHistoryMsgCallback = action;

        }

        private static Action LoadHistoryMsgCallback;
        /// <summary>
        /// Gets one call per login step: the two connection steps only report progress, and only
        /// the final login step reads result.Code; any other step matches no case and is ignored.
        /// </summary>
        private static void HandleLoginResult(NIMLoginResult result)
        {
            switch (result.LoginStep)
            {
                case NIMLoginStep.kNIMLoginStepLinking:
                    Dispatcher.Run(delegate { message.ShowMessageSync("建立连接"); });
                    Debug.Log("建立连接");
                    break;
                case NIMLoginStep.kNIMLoginStepLink:
                    Dispatcher.Run(delegate { message.ShowMessageSync("连接到服务器"); });
                    Debug.Log("连接到服务器");
                    break;
                case NIMLoginStep.kNIMLoginStepLogin:
                    // Each known failure code gets its own text plus the code; any unlisted code
                    // lands in the last branch and is logged as an error.
                    if (result.Code == ResponseCode.kNIMResSuccess)
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("登录成功"); });
                        if (LoadHistoryMsgCallback != null)
                        {
                            // Queued after the success message, so history loading follows the
                            // "login succeeded" notice in Dispatcher order.
                            Dispatcher.Run(delegate { LoadHistoryMsgCallback(); });
                        }
                        Debug.Log("登录成功----" + UserAccount);
                    }
                    else if (result.Code == ResponseCode.kNIMResUidPassError)
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("账号或密码错误----" + result.Code); });
                        Debug.Log("账号或密码错误----" + result.Code);
                    }
                    else if (result.Code == ResponseCode.kNIMResTimeoutError)
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("请求过程超时----" + result.Code); });
                        Debug.Log("请求过程超时----" + result.Code);
                    }
                    else if (result.Code == ResponseCode.kNIMResParameterError)
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("参数错误----" + result.Code); });
                        Debug.Log("参数错误----" + result.Code);
                    }
                    else if (result.Code == ResponseCode.kNIMResConnectionError)
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("网络连接错误----" + result.Code); });
                        Debug.Log("网络连接错误----" + result.Code);
                    }
                    else if (result.Code == ResponseCode.kNIMResAccountBlock)
                    {
                        Dispatcher.Run(() => message.ShowMessageSync("账号被禁用----" + result.Code));
                        Debug.Log("账号被禁用:----" + result.Code);
                    }
                    else
                    {
                        Dispatcher.Run(delegate { message.ShowMessageSync("错误----" + result.Code); });
                        Debug.LogError("错误----" + result.Code);
                    }
                    break;
            }
        }

        /// <summary>
        /// Attaches the disconnect and auto-relogin handlers; both only show a message and log,
        /// without changing any state here.
        /// </summary>
        internal static void RegisterAutoLoginCallback()
        {
            ClientAPI.RegDisconnectedCb(OnDisconnected);
            ClientAPI.RegAutoReloginCb(OnAutoRelogin);
        }
        /// <summary>
        /// Registers the multi-device notice handler and stores the action that runs when another
        /// device signs in; a second call replaces the stored action.
        /// </summary>
        internal static void RegisterKickoutCallback(Action KickedoutAction)
        {
            ClientAPI.RegMultiSpotLoginNotifyCb(OnMultiLogin);
            KickedoutCallback = KickedoutAction;
        }
        private static Action KickedoutCallback;

        /// <summary>
        /// Only the "ImIn" notice type acts: it pushes the phone login panel and then runs
        /// KickedoutCallback, both through Dispatcher.Run; every other type is ignored.
        /// </summary>
        private static void OnMultiLogin(NIMMultiSpotLoginNotifyResult result)
        {
            switch (result.NotifyType)
            {
                case NIMMultiSpotNotifyType.kNIMMultiSpotNotifyTypeImIn:
                    Dispatcher.Run(() => { GameFacade.Instance.uIManager.PushPanel(UIPanelType.PhoneLoginPanel); });
                    Dispatcher.Run(() => { KickedoutCallback(); });
                    break;
                case NIMMultiSpotNotifyType.kNIMMultiSpotNotifyTypeImOut:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Registers the result handler before issuing the kick so the outcome of this request
        /// reaches OnKickOtherClients.
        /// </summary>
        private static void DoKickOtherClients(NIMKickoutOtherDeviceInfo info)
        {
            ClientAPI.RegKickOtherClientCb(OnKickOtherClients);
            ClientAPI.KickOtherClients(info);
        }

        /// <summary>
        /// Shows and logs the client type and kick reason for every kick; only a kick by the user's
        /// own other client also runs KickedoutCallback, when one is set.
        /// </summary>
        private static void OnKickedoutCallback(NIMKickoutResult result)
        {
            Debug.Log("OnKickedoutCallback");
            var tip = string.Format("账号被踢:{0},{1}", result.ClientType, result.KickReason);
            Dispatcher.Run(delegate { message.ShowMessageSync(tip); });

            switch (result.KickReason)
            {
                case NIMKickReason.kNIMKickReasonSameGeneric:
                    break;
                case NIMKickReason.kNIMKickReasonServerKick:
                    break;
                case NIMKickReason.kNIMKickReasonKickBySelfOtherClient:
                    if (KickedoutCallback != null)
                    {
                        KickedoutCallback();
                    }
                    break;
                default:
                    break;
            }
            Debug.Log(tip);
        }

        /// <summary>
        /// Joins device IDs with " ; " after each one, so IDs a and b give "a ; b ; ", and an empty
        /// list gives an empty string next to the result code.
        /// </summary>
        private static void OnKickOtherClients(NIMKickOtherResult result)
        {
            var str = string.Empty;
            foreach (var item in result.DeviceIDs)
            {
                str += item + " ; ";
            }
            Dispatcher.Run(delegate { message.ShowMessageSync(string.Format("操作结果:{0},{1}", result.ResCode, str)); });
        }

        /// <summary>
        /// Only reports the reconnect attempt and logs the serialized result; the result code is
        /// not checked.
        /// </summary>
        private static void OnAutoRelogin(NIMLoginResult result)
        {
            message.ShowMessageSync("正在重新连接");
            Debug.Log(string.Format("自动重连:{0}", result.Serialize()));
        }

        private static void OnDisconnected()
        {
            message.ShowMessageSync("网络连接断开");
            Debug.Log("网络连接断开，已掉线");
        }

        /// <summary>
        /// Each supported logout type is passed to ClientAPI.Logout with its own completion
        /// handler; an unlisted type makes no logout call at all.
        /// </summary>
        internal static void DoLogout(NIMLogoutType nIMLogoutType)
        {
            switch (nIMLogoutType)
            {
                case NIMLogoutType.kNIMLogoutChangeAccout:
                    ClientAPI.Logout(NIMLogoutType.kNIMLogoutChangeAccout, kNIMLogoutCb);
                    break;
                case NIMLogoutType.kNIMLogoutKickout:
                    ClientAPI.Logout(NIMLogoutType.kNIMLogoutKickout, kNIMLogoutKickoutCb);
                    break;
                case NIMLogoutType.kNIMLogoutAppExit:
                    ClientAPI.Logout(NIMLogoutType.kNIMLogoutAppExit, kNIMLogoutAppExitCb);
                    break;
                case NIMLogoutType.kNIMLogoutRelogin:
                    ClientAPI.Logout(nIMLogoutType, kNIMLogoutReloginCb);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the change-account logout clears the account through GameFacade and then returns
        /// the player to the phone login panel, in that queued order.
        /// </summary>
        private static void kNIMLogoutCb(NIMLogoutResult result)
        {
            Dispatcher.Run(delegate { Debug.Log("帐户注销 : " + result.ToString()); });
            Dispatcher.Run(() => { GameFacade.Instance.CancellationAccount(); });
            Dispatcher.Run(() => { GameFacade.Instance.uIManager.PushPanel(UIPanelType.PhoneLoginPanel); });

        }

        /// <summary>
        /// Cleanup runs in the logout completion handler, so the SDK is torn down only after the
        /// app-exit logout has finished.
        /// </summary>
        private static void kNIMLogoutAppExitCb(NIMLogoutResult result)
        {
            Dispatcher.Run(delegate { Debug.Log("程序退出回调"); });
            ClientAPI.Cleanup();
        }
        private static void kNIMLogoutKickoutCb(NIMLogoutResult result)
        {
            Dispatcher.Run(delegate { Debug.Log("被踢回调"); });
        }
        private static void kNIMLogoutReloginCb(NIMLogoutResult result)
        {
            Dispatcher.Run(delegate { Debug.Log("重连回调"); });
        }

        /// <summary>
        /// Reads the login state straight from the SDK; unlike the other members here it needs an
        /// instance.
        /// </summary>
        internal NIMLoginState GetLoginState()
        {
            return ClientAPI.GetLoginState();
        }

        /// <summary>
        /// Builds and sends one-to-one text and image messages; delivery results come back through
        /// OnSendMessageResult only while OnSendMessageListener is attached.
        /// </summary>
        internal sealed class MessageSend
        {
            /// <summary>
            /// Shared between both send methods and overwritten on each send; randtime is read
            /// again later in MessageImg, so it must be set before the attachment is built.
            /// </summary>
            private static int rand = 0;
            private static string randtime;

            internal static void MessageText(string ReceiveID, string text)
            {
                // Inside both send methods this local named message hides the static MessagePanel
                // of the same name.
                NIMTextMessage message = new NIMTextMessage();

                message.ReceiverID = ReceiveID;
                message.SessionType = NIMSessionType.kNIMSessionTypeP2P;
                message.MessageType = NIMMessageType.kNIMMessageTypeText;
                // Subtracting the tick count of 1970-01-01 UTC and dividing by 10,000,000 ticks
                // per second gives whole Unix seconds.
                message.TimeStamp = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
                // Random.Range with int bounds gives 0 to 9999; with rand 42 and randtime "123456"
                // the ID is the MD5 of "42123456" as 32 uppercase hex characters.
                rand = UnityEngine.Random.Range(0, 10000);
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                randtime = ((long)(DateTime.Now - startTime).TotalSeconds).ToString();
                message.ClientMsgID = Md5Sum(string.Concat(rand, randtime));
                message.TextContent = text;
                message.Roaming = true;
                message.SavedOffline = true;
                message.ServerSaveHistory = true;
                message.AntiSpamEnabled = true;


                // Builds a JSON object with type 1 and the message text as data, and attaches it
                // as the anti-spam content.
                JsonExtension antiSpamContent = new JsonExtension();
                antiSpamContent.AddItem("type", 1);
                antiSpamContent.AddItem("data", message.TextContent);
                message.AntiSpamContent = antiSpamContent.Value;

                TalkAPI.SendMessage(message);
            }
            internal static void MessageImg(string ReceiveID, string Imgpath)
            {
                NIMImageMessage message = new NIMImageMessage();
                message.ReceiverID = ReceiveID;
                message.SessionType = NIMSessionType.kNIMSessionTypeP2P;
                message.MessageType = NIMMessageType.kNIMMessageTypeImage;
                message.TimeStamp = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
                rand = UnityEngine.Random.Range(0, 10000);
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                randtime = ((long)(DateTime.Now - startTime).TotalSeconds).ToString();
                message.ClientMsgID = Md5Sum(string.Concat(rand, randtime));
                message.LocalFilePath = Imgpath;
                NIMImageAttachment imgAttachment = new NIMImageAttachment();
                // The hash is lowercase hex and is empty when the file is not found; the size is 0
                // when the file does not exist.
                imgAttachment.MD5 = getFileHash(Imgpath);
                imgAttachment.Size = GetFileSize(Imgpath);
                imgAttachment.RemoteUrl = " ";
                // Takes the Unix-seconds string computed above, so randtime "123456" gives the
                // name "123456taldaria".
                imgAttachment.DisplayName = randtime + "taldaria";
                // Takes the last three characters of the path, so "pics/a.png" gives "png".
                imgAttachment.FileExtension = Imgpath.Substring(Imgpath.Length - 3);
                imgAttachment.Width = 1080;
                imgAttachment.Height = 1920;
                message.ImageAttachment = imgAttachment;
                TalkAPI.SendMessage(message);

            }


            /// <summary>
            /// Maps the send result code to a status message; null arguments or missing ArcInfo are
            /// ignored without any message.
            /// </summary>
            private static void OnSendMessageResult(object sender, MessageArcEventArgs args)
            {
                if (args != null && args.ArcInfo != null)
                {
                    if (args.ArcInfo.Response == ResponseCode.kNIMLocalResAPIErrorEnterUndone)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("登陆错误"); });
                        Debug.Log("登陆错误");
                    }
                    else if (args.ArcInfo.Response == ResponseCode.kNIMLocalResAPIErrorInitUndone)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("初始化错误"); });
                        Debug.Log("初始化错误");
                    }
                    else if (args.ArcInfo.Response == ResponseCode.kNIMLocalResNetworkError)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("请检查网络"); });
                        Debug.Log("请检查网络");
                    }
                    else if (args.ArcInfo.Response == ResponseCode.kNIMResFrequently)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("操作太过频繁"); });
                        Debug.Log("操作太过频繁");
                    }
                    else if (args.ArcInfo.Response == ResponseCode.kNIMResSuccess)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("发送成功"); });
                        Debug.Log("发送成功");
                    }
                    else if (args.ArcInfo.Response == ResponseCode.kNIMResParameterError)
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("参数错误"); });
                        Debug.Log("参数错误");
                    }
                    else
                    {
                        Dispatcher.Run(() => { message.ShowMessageSync("未知错误，不方便告诉你"); });
                        Debug.Log("未知错误，不方便告诉你");
                    }
                }
            }

            /// <summary>
            /// Adds the handler each time it is called, so two calls without a cancel show every
            /// send result twice.
            /// </summary>
            internal static void OnSendMessageListener()
            {
                TalkAPI.OnSendMessageCompleted += OnSendMessageResult;
            }
            internal static void OnSendMessageListenerCancel()
            {
                TalkAPI.OnSendMessageCompleted -= OnSendMessageResult;
            }

            /// <summary>
            /// MD5加密
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            private static string Md5Sum(string input)
            {
                // 创建MD5 对象
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

                // 将输入字节转换为字节数组并计算哈希
                byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
                // Input here is digits only, so ASCII encoding keeps every character; the hash is
                // always 16 bytes.
                byte[] hash = md5.ComputeHash(data);

                // 创建一个新的Stringbuilder 来收集字节并创建字符串
                System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

                // 循环遍历哈希数据的每一个字节
                // 并格式化为十六进制字符串
                for (int i = 0; i < hash.Length; i++)
                {
                    // "X2" writes two uppercase hex digits per byte, giving a 32-character ID.
                    sBuilder.Append(hash[i].ToString("X2"));
                }

                // 返回十六进制字符串
                return sBuilder.ToString();
            }

            /// <summary>
            /// 获取文件MD5
            /// </summary>
            /// <param name="filePath"></param>
            /// <returns></returns>
            private static string getFileHash(string filePath)
            {
                try
                {
                    // Reads the whole file into one buffer sized from its length cast to int.
                    FileStream getFileStream = new FileStream(filePath, FileMode.Open);
                    int length = (int)getFileStream.Length;
                    byte[] getByte = new byte[length];
                    getFileStream.Read(getByte, 0, length);
                    getFileStream.Close();

                    System.Security.Cryptography.MD5 md5 =
                            new System.Security.Cryptography.MD5CryptoServiceProvider();


                    byte[] hash = md5.ComputeHash(getByte);
                    string resultFileHash = string.Empty;
                    foreach (byte b in hash)
                    {
                        // Lowercase "x2" here, unlike the uppercase IDs from Md5Sum.
                        resultFileHash += b.ToString("x2");
                    }
                    return resultFileHash;
                }
                catch (FileNotFoundException e)
                {
                    // Only a missing file is caught and turned into an empty hash; any other IO
                    // error propagates to the sender.
                    Console.WriteLine(e.Message);
                    return string.Empty;
                }
            }

            /// <summary>
            /// 获取文件大小
            /// </summary>
            /// <param name="sFullName"></param>
            private static long GetFileSize(string sFullName)
            {
                // Stays 0 when the file does not exist.
                long lSize = 0;
                if (File.Exists(sFullName))
                {
                    //获取文件的大小
                    System.IO.FileInfo fi = new System.IO.FileInfo(sFullName);


                    lSize = fi.Length;
                }
                return lSize;
            }
        }



        /// <summary>
        /// Forwards received text and image messages to ReceivedCallback as indented JSON of the
        /// message content.
        /// </summary>
        internal sealed class MessageRecived
        {
            /// <summary>
            /// A single shared delegate; when it is null, received messages are dropped without
            /// notice.
            /// </summary>
            internal static Action<string> ReceivedCallback;
            /// <summary>
            /// Must be called once before messages can arrive here; OnReceiveMessageHandleCancel
            /// removes the same handler.
            /// </summary>
            internal static void OnReceiveMessageHandleListener()
            {
                Debug.Log("接收信息注册");
                TalkAPI.OnReceiveMessageHandler += OnMessageReceived;
            }
            internal static void OnReceiveMessageHandleCancel()
            {
                TalkAPI.OnReceiveMessageHandler -= OnMessageReceived;
            }

            private static void OnMessageReceived(object sender, NIMReceiveMessageEventArgs args)
            {
                if (args != null && args.Message != null)
                {
                    // Only text and image messages reach ReceivedCallback; audio and video are
                    // ignored.
                    if (args.Message.MessageContent.MessageType == NIMMessageType.kNIMMessageTypeText)
                    {
                        if (ReceivedCallback != null)
                        {
                            // The serialized content is passed on, not the SDK message object.
                            Dispatcher.Run(() => { ReceivedCallback(args.Message.MessageContent.SerializeWithIndented()); });
                        }
                    }
                    else if (args.Message.MessageContent.MessageType == NIMMessageType.kNIMMessageTypeAudio)
                    {

                    }
                    else if (args.Message.MessageContent.MessageType == NIMMessageType.kNIMMessageTypeVideo)
                    {

                    }
                    else if (args.Message.MessageContent.MessageType == NIMMessageType.kNIMMessageTypeImage)
                    {
                        if (ReceivedCallback != null)
                        {
                            Dispatcher.Run(() => { ReceivedCallback(args.Message.MessageContent.SerializeWithIndented()); });
                        }
                    }
                }
            }
        }

        internal sealed class ChatsRecord
        {

            /// <summary>
            /// Reads up to limit local messages with the peer, passing 0 as the anchor; results go
            /// to the callbacks through Dispatcher.Run.
            /// </summary>
            internal static void MessageRecord(string accountID,int limit, UnityEngine.Events.UnityAction<string> unityAction=null, UnityEngine.Events.UnityAction<string> Endmsg=null)
            {
                NIM.Messagelog.MessagelogAPI.QueryMsglogLocally(accountID, NIMSessionType.kNIMSessionTypeP2P, limit, 0, (code, accountId, sType, r) =>
                {
                    if (code == ResponseCode.kNIMResSuccess)
                    {

                        // Walks the collection from its end to its start, so the callbacks see the
                        // items in reverse of the SDK order.
                        for(int i = r.MsglogCollection.Length - 1; i >= 0; i--)
                        {
                            string itemContent = r.MsglogCollection[i].SerializeWithIndented();
                            if (unityAction!=null)
                            {
                                // itemContent is declared inside the loop, so each queued lambda
                                // captures its own item rather than the last one.
                                Dispatcher.Run(() => { unityAction(itemContent); });
                            }
                            // Length - 1 is the first index visited by this reverse loop, so
                            // Endmsg gets the first item delivered, queued right after its
                            // unityAction call.
                            if (Endmsg != null&& i == r.MsglogCollection.Length - 1)
                            {
                                Dispatcher.Run(() => { Endmsg(itemContent); });
                            }
                            Debug.Log(itemContent);
                           
                        }
                    }
                    else
                    {
                        // On failure no callback runs; only the code is logged.
                        Debug.LogError(code.ToString());
                    }



                });
            }

            /// <summary>
            /// Converts both times to milliseconds and queries the server; found messages are only
            /// logged, and a failed code is not reported.
            /// </summary>
            internal static void CloudMessageRecord(string account, int limit, DateTime sTimetag, DateTime eTimetag)
            {

                MessagelogAPI.QueryMsglogOnline(account, NIMSessionType.kNIMSessionTypeP2P, limit, ConvertDateTimeToInt(sTimetag), ConvertDateTimeToInt(eTimetag), 1, false, false, (code, accountId, sType, r) =>
                {
                    if (code == ResponseCode.kNIMResSuccess)
                    {
                        foreach (var item in r.MsglogCollection)
                        {
                            
                            Debug.Log(item.SerializeWithIndented());

                        }
                    }
                });
            }

            /// <summary>
            /// The result arguments are ignored, so unityAction runs after the delete whatever its
            /// outcome.
            /// </summary>
            public static void ClearMsg(string yunxinaccID, UnityAction unityAction)
            {
                MessagelogAPI.BatchDeleteMeglog(yunxinaccID, NIMSessionType.kNIMSessionTypeP2P, (a, b, c) => { Dispatcher.Run(() => { unityAction(); }); });

            }

            /// <summary>
            /// Deletes by session type instead of by account; as in ClearMsg, the callback runs
            /// regardless of the result.
            /// </summary>
            public static void ClearAllMsg(UnityAction unityAction)
            {
                MessagelogAPI.DeleteMsglogsBySessionType(NIMSessionType.kNIMSessionTypeP2P, true, (a, b, c) => { Dispatcher.Run(() => { unityAction(); }); });
            }
            /// <summary>
            /// 自定义查询
            /// </summary>
            /// <param name="accountID"></param>
            /// <param name="limit"></param>
            /// <param name="msgAnchorTimetag"></param>
            public static void QueryMsglogByCustomCondition(string accountID,int limit,long msgAnchorTimetag, UnityEngine.Events.UnityAction<string> unityAction = null, UnityEngine.Events.UnityAction<string> Endmsg = null)
            {
                // Same query as MessageRecord but with the caller's anchor, and the items are
                // visited in SDK order.
                NIM.Messagelog.MessagelogAPI.QueryMsglogLocally(accountID, NIMSessionType.kNIMSessionTypeP2P, limit, msgAnchorTimetag, (code, accountId, sType, r) =>
                {
                    if (code == ResponseCode.kNIMResSuccess)
                    {
                        Debug.Log(r.MsglogCollection.Length);
                        // Forward loop, so Endmsg below gets the last item in the collection, not
                        // the first.
                        for (int i = 0; i < r.MsglogCollection.Length; i++)
                        {
                            string itemContent = r.MsglogCollection[i].SerializeWithIndented();
                            if (unityAction != null)
                            {
                                Dispatcher.Run(() => { unityAction(itemContent); });
                            }
                            if (Endmsg != null && i == r.MsglogCollection.Length - 1)
                            {
                                Dispatcher.Run(() => { Endmsg(itemContent); });
                            }
                            Debug.Log(itemContent);
                        }
                    }
                    else
                    {
                        Debug.LogError(code.ToString());
                    }



                });
            }


            /// <summary>
            /// Uses local-time 1970-01-01 as the start and 10,000 ticks per millisecond, so a time
            /// one second after that start gives 1000.
            /// </summary>
            private static long ConvertDateTimeToInt(System.DateTime time)
            {
                System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
                return (time.Ticks - startTime.Ticks) / 10000;            //除10000调整为13位      
            }





        }
    }
}
