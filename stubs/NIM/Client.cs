// Stand-in for the IM SDK and its server (not the SDK): a client that logs in with the accid and
// token the backend issued, keeps a local message log in the app data folder, and exchanges messages
// with other clients through a relay folder (setting IM_RELAY_PATH), which plays the IM server's part:
// a sent message is written to the receiver's inbox there, and the receiver's client picks it up
// during frames. A log-in writes the account's session there, so an older client of the same account
// is notified (multi-spot) when another logs in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using NIM.Messagelog;
using NIM.Session;
using UnityEngine;

namespace NIM
{
    internal static class ImServer
    {
        internal static string Root => Environment.GetEnvironmentVariable("IM_RELAY_PATH") ?? Path.Combine(Path.GetTempPath(), "nim-relay");
        internal static string Inbox(string accid) => Directory.CreateDirectory(Path.Combine(Root, "inbox", accid)).FullName;
        internal static string SessionFile(string accid) => Path.Combine(Directory.CreateDirectory(Path.Combine(Root, "sessions")).FullName, accid);
        internal static string Files => Directory.CreateDirectory(Path.Combine(Root, "files")).FullName;

        /// <summary>Delivers a message to its receiver's inbox.</summary>
        internal static void Deliver(NIMIMMessage message)
        {
            string name = DateTime.UtcNow.Ticks.ToString("D20") + "-" + Guid.NewGuid().ToString("N");
            string tmp = Path.Combine(Inbox(message.ReceiverID), name + ".tmp");
            File.WriteAllText(tmp, message.Serialize());
            File.Move(tmp, Path.ChangeExtension(tmp, ".json"));
        }
    }

    public static class ClientAPI
    {
        internal static string dataPath, account, session;
        static bool initialized, hooked, notifiedElsewhere;
        static MultiSpotLoginNotifyResultHandler multiSpot;
        static KickOtherClientResultHandler kickOther;

        public static bool Init(string appDataDir, string appInstallDir = "", NimUtility.NimConfig config = null)
        {
            if (string.IsNullOrEmpty(appDataDir)) return false;
            dataPath = appDataDir;
            Directory.CreateDirectory(dataPath);
            initialized = true;
            if (!hooked) { hooked = true; Engine.Updaters += Poll; }
            return true;
        }

        public static void Login(string appKey, string accid, string token, LoginResultDelegate handler)
        {
            ResponseCode code = !initialized ? ResponseCode.kNIMLocalResAPIErrorInitUndone
                : string.IsNullOrEmpty(appKey) ? ResponseCode.kNIMResParameterError
                : string.IsNullOrEmpty(accid) || string.IsNullOrEmpty(token) ? ResponseCode.kNIMResUidPassError
                : ResponseCode.kNIMResSuccess;
            // Logged in as the result reaches the app, so no message is read from the inbox before.
            Engine.Post(() =>
            {
                if (code == ResponseCode.kNIMResSuccess)
                {
                    account = accid;
                    session = Guid.NewGuid().ToString("N");
                    notifiedElsewhere = false;
                    File.WriteAllText(ImServer.SessionFile(accid), session);
                }
                handler?.Invoke(new NIMLoginResult { LoginStep = NIMLoginStep.kNIMLoginStepLinking, Code = ResponseCode.kNIMResSuccess });
                handler?.Invoke(new NIMLoginResult { LoginStep = NIMLoginStep.kNIMLoginStepLink, Code = ResponseCode.kNIMResSuccess });
                handler?.Invoke(new NIMLoginResult { LoginStep = NIMLoginStep.kNIMLoginStepLogin, Code = code });
            });
        }

        public static void Logout(NIMLogoutType logoutType, LogoutResultDelegate handler)
        {
            if (account != null && File.Exists(ImServer.SessionFile(account)) && File.ReadAllText(ImServer.SessionFile(account)) == session)
                File.Delete(ImServer.SessionFile(account));
            account = session = null;
            Engine.Post(() => handler?.Invoke(new NIMLogoutResult { Code = ResponseCode.kNIMResSuccess }));
        }

        public static NIMLoginState GetLoginState() => account != null ? NIMLoginState.kNIMLoginStateLogin : NIMLoginState.kNIMLoginStateUnLogin;
        public static void Cleanup() { initialized = false; account = session = null; }

        /// <summary>The relay folder never drops the connection, so these never fire.</summary>
        public static void RegDisconnectedCb(Action handler) { }
        public static void RegAutoReloginCb(LoginResultDelegate handler) { }
        public static void RegMultiSpotLoginNotifyCb(MultiSpotLoginNotifyResultHandler handler) => multiSpot = handler;
        public static void RegKickOtherClientCb(KickOtherClientResultHandler handler) => kickOther = handler;

        /// <summary>Takes the account's session back from its other client.</summary>
        public static void KickOtherClients(NIMKickoutOtherDeviceInfo info)
        {
            bool ok = account != null;
            if (ok) File.WriteAllText(ImServer.SessionFile(account), session);
            Engine.Post(() => kickOther?.Invoke(new NIMKickOtherResult
            { ResCode = ok ? ResponseCode.kNIMResSuccess : ResponseCode.kNIMLocalResAPIErrorEnterUndone, DeviceIDs = info?.DeviceIDs ?? new string[0] }));
        }

        /// <summary>Once a frame: another log-in of this account, and new messages in the inbox.</summary>
        static void Poll()
        {
            if (account == null) return;
            string file = ImServer.SessionFile(account);
            if (!notifiedElsewhere && File.Exists(file) && File.ReadAllText(file) != session)
            {
                notifiedElsewhere = true;
                multiSpot?.Invoke(new NIMMultiSpotLoginNotifyResult { NotifyType = NIMMultiSpotNotifyType.kNIMMultiSpotNotifyTypeImIn });
            }
            foreach (var path in Directory.GetFiles(ImServer.Inbox(account), "*.json").OrderBy(p => p))
            {
                var message = NIMIMMessage.Parse(File.ReadAllText(path));
                File.Delete(path);
                Log.Append(message);
                TalkAPI.Received(message);
            }
        }
    }

    /// <summary>The local message log of the logged-in account, in the SDK data folder.</summary>
    internal static class Log
    {
        static string File_ => Path.Combine(Directory.CreateDirectory(Path.Combine(ClientAPI.dataPath, ClientAPI.account)).FullName, "msglog.json");
        internal static List<NIMIMMessage> All() =>
            File.Exists(File_) ? JArray.Parse(File.ReadAllText(File_)).Select(t => NIMIMMessage.Parse(t.ToString())).ToList() : new List<NIMIMMessage>();
        internal static void Save(IEnumerable<NIMIMMessage> messages) =>
            File.WriteAllText(File_, new JArray(messages.Select(m => JObject.Parse(m.Serialize()))).ToString());
        internal static void Append(NIMIMMessage message) => Save(All().Append(message));
        internal static string Peer(NIMIMMessage m) => m.SenderID == ClientAPI.account ? m.ReceiverID : m.SenderID;
    }

    public static class TalkAPI
    {
        public static event EventHandler<MessageArcEventArgs> OnSendMessageCompleted;
        public static event EventHandler<NIMReceiveMessageEventArgs> OnReceiveMessageHandler;

        /// <summary>Logs the message, delivers it (an image's file goes to the server's files), and reports the result.</summary>
        public static void SendMessage(NIMIMMessage message, object jsonExtension = null)
        {
            var code = ClientAPI.account == null ? ResponseCode.kNIMLocalResAPIErrorEnterUndone
                : string.IsNullOrEmpty(message.ReceiverID) ? ResponseCode.kNIMResParameterError : ResponseCode.kNIMResSuccess;
            if (code == ResponseCode.kNIMResSuccess)
            {
                message.SenderID = ClientAPI.account;
                message.SenderNickname = ClientAPI.account;
                // The server stamps the message with its own time in milliseconds, the unit the app reads.
                message.TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                if (message is NIMImageMessage image && File.Exists(message.LocalFilePath))
                {
                    string stored = Path.Combine(ImServer.Files, Guid.NewGuid().ToString("N") + Path.GetExtension(message.LocalFilePath));
                    File.Copy(message.LocalFilePath, stored);
                    image.ImageAttachment.RemoteUrl = new Uri(stored).AbsoluteUri;
                }
                else if (message is NIMImageMessage) code = ResponseCode.kNIMResParameterError;
            }
            if (code == ResponseCode.kNIMResSuccess)
            {
                Log.Append(message);
                ImServer.Deliver(message);
            }
            var info = new MessageArcInfo { Response = code };
            Engine.Post(() => OnSendMessageCompleted?.Invoke(null, new MessageArcEventArgs(info)));
        }

        internal static void Received(NIMIMMessage message) =>
            OnReceiveMessageHandler?.Invoke(null, new NIMReceiveMessageEventArgs(new NIMReceivedMessage { MessageContent = message }));
    }
}

namespace NIM.Messagelog
{
    public static class MessagelogAPI
    {
        /// <summary>The newest messages with the account first; with an anchor, those older than it.</summary>
        public static void QueryMsglogLocally(string accountId, NIMSessionType sType, int limit, long anchorTime, QueryLogByOptionDelegate handler)
        {
            if (ClientAPI.account == null) { Engine.Post(() => handler(ResponseCode.kNIMLocalResAPIErrorEnterUndone, accountId, sType, new MsglogQueryResult())); return; }
            var found = Log.All().Where(m => Log.Peer(m) == accountId && (anchorTime <= 0 || m.TimeStamp < anchorTime))
                .Select((m, i) => (m, i)).OrderByDescending(x => x.m.TimeStamp).ThenByDescending(x => x.i)
                .Take(limit).Select(x => x.m).ToArray();
            Engine.Post(() => handler(ResponseCode.kNIMResSuccess, accountId, sType, new MsglogQueryResult { MsglogCollection = found }));
        }

        /// <summary>The server keeps no history of its own here: the local log answers.</summary>
        public static void QueryMsglogOnline(string id, NIMSessionType sType, int limit, long startTime, long endTime, long endMsgId, bool reverse, bool needSaveToLocal, QueryLogByOptionDelegate handler) =>
            QueryMsglogLocally(id, sType, limit, 0, handler);

        public static void BatchDeleteMeglog(string accountId, NIMSessionType sType, DeleteMsglogDelegate handler)
        {
            if (ClientAPI.account != null) Log.Save(Log.All().Where(m => Log.Peer(m) != accountId));
            Engine.Post(() => handler(ClientAPI.account != null ? ResponseCode.kNIMResSuccess : ResponseCode.kNIMLocalResAPIErrorEnterUndone, accountId, sType));
        }

        public static void DeleteMsglogsBySessionType(NIMSessionType sType, bool deleteRoaming, DeleteMsglogDelegate handler)
        {
            if (ClientAPI.account != null) Log.Save(Log.All().Where(m => m.SessionType != sType));
            Engine.Post(() => handler(ClientAPI.account != null ? ResponseCode.kNIMResSuccess : ResponseCode.kNIMLocalResAPIErrorEnterUndone, null, sType));
        }
    }
}
