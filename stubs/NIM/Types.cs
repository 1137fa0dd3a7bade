// Stand-in for the IM SDK (not the SDK): its types, with only the members the app uses. Compiled into
// the app's assembly, as the SDK's source is in a Unity project, beside the app's own NimUtility files.
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NimUtility;

namespace NIM
{
    public enum ResponseCode
    {
        kNIMResSuccess = 200, kNIMResUidPassError = 302, kNIMResTimeoutError = 408, kNIMResParameterError = 414,
        kNIMResConnectionError = 415, kNIMResFrequently = 416, kNIMResAccountBlock = 422,
        kNIMLocalResNetworkError = 10001, kNIMLocalResAPIErrorInitUndone = 10002, kNIMLocalResAPIErrorEnterUndone = 10003
    }
    public enum NIMLoginStep { kNIMLoginStepLinking, kNIMLoginStepLink, kNIMLoginStepLogin }
    public enum NIMLogoutType { kNIMLogoutChangeAccout, kNIMLogoutKickout, kNIMLogoutAppExit, kNIMLogoutRelogin }
    public enum NIMLoginState { kNIMLoginStateLogin = 1, kNIMLoginStateUnLogin = 2 }
    public enum NIMMultiSpotNotifyType { kNIMMultiSpotNotifyTypeImIn = 2, kNIMMultiSpotNotifyTypeImOut = 3 }
    public enum NIMKickReason { kNIMKickReasonSameGeneric = 1, kNIMKickReasonServerKick = 2, kNIMKickReasonKickBySelfOtherClient = 3 }
    public enum NIMClientType { kNIMClientTypeDefault, kNIMClientTypeAndroid, kNIMClientTypeiOS, kNIMClientTypePCWindows }
    public enum NIMMessageType { kNIMMessageTypeText = 0, kNIMMessageTypeImage = 1, kNIMMessageTypeAudio = 2, kNIMMessageTypeVideo = 3 }
    public enum NIMDeviceType { }

    public class NIMLoginResult : NimJsonObject<NIMLoginResult>
    {
        [JsonProperty("step")] public NIMLoginStep LoginStep { get; set; }
        [JsonProperty("code")] public ResponseCode Code { get; set; }
    }
    public class NIMLogoutResult : NimJsonObject<NIMLogoutResult>
    {
        [JsonProperty("code")] public ResponseCode Code { get; set; }
        public override string ToString() => Serialize();
    }
    public class NIMMultiSpotLoginNotifyResult : NimJsonObject<NIMMultiSpotLoginNotifyResult>
    {
        [JsonProperty("type")] public NIMMultiSpotNotifyType NotifyType { get; set; }
    }
    public class NIMKickoutResult : NimJsonObject<NIMKickoutResult>
    {
        [JsonProperty("client_type")] public NIMClientType ClientType { get; set; }
        [JsonProperty("reason")] public NIMKickReason KickReason { get; set; }
    }
    public class NIMKickOtherResult : NimJsonObject<NIMKickOtherResult>
    {
        [JsonProperty("code")] public ResponseCode ResCode { get; set; }
        [JsonProperty("device_ids")] public string[] DeviceIDs { get; set; } = new string[0];
    }
    public class NIMKickoutOtherDeviceInfo : NimJsonObject<NIMKickoutOtherDeviceInfo>
    {
        [JsonProperty("device_ids")] public string[] DeviceIDs { get; set; } = new string[0];
    }

    /// <summary>
    /// A message. The JSON keys the app reads are from_id, from_nick, msg_type, msg_body, time (in
    /// milliseconds) and msg_attach.url; the rest are this stand-in's own.
    /// </summary>
    public class NIMIMMessage : NimJsonObject<NIMIMMessage>
    {
        [JsonProperty("to_id")] public string ReceiverID { get; set; }
        [JsonProperty("from_id")] public string SenderID { get; set; }
        [JsonProperty("from_nick")] public string SenderNickname { get; set; }
        [JsonProperty("session_type")] public Session.NIMSessionType SessionType { get; set; }
        [JsonProperty("msg_type")] public NIMMessageType MessageType { get; set; }
        [JsonProperty("time")] public long TimeStamp { get; set; }
        [JsonProperty("client_msg_id")] public string ClientMsgID { get; set; }
        [JsonProperty("roaming")] public bool Roaming { get; set; }
        [JsonProperty("offline")] public bool SavedOffline { get; set; }
        [JsonProperty("history")] public bool ServerSaveHistory { get; set; }
        [JsonProperty("anti_spam_enable")] public bool AntiSpamEnabled { get; set; }
        [JsonProperty("anti_spam_content")] public string AntiSpamContent { get; set; }
        [JsonProperty("local_file")] public string LocalFilePath { get; set; }

        /// <summary>Reads a message back as the class its msg_type names.</summary>
        internal static NIMIMMessage Parse(string json)
        {
            var type = (NIMMessageType)JObject.Parse(json).Value<int>("msg_type");
            return type == NIMMessageType.kNIMMessageTypeImage ? NIMImageMessage.Deserialize(json)
                : type == NIMMessageType.kNIMMessageTypeText ? NIMTextMessage.Deserialize(json) : Deserialize(json);
        }
    }
    public class NIMTextMessage : NIMIMMessage
    {
        public NIMTextMessage() { MessageType = NIMMessageType.kNIMMessageTypeText; }
        [JsonProperty("msg_body")] public string TextContent { get; set; }
        public static new NIMTextMessage Deserialize(string json) => NimUtility.Json.JsonParser.Deserialize<NIMTextMessage>(json);
    }
    public class NIMImageMessage : NIMIMMessage
    {
        public NIMImageMessage() { MessageType = NIMMessageType.kNIMMessageTypeImage; }
        [JsonProperty("msg_attach")] public NIMImageAttachment ImageAttachment { get; set; }
        public static new NIMImageMessage Deserialize(string json) => NimUtility.Json.JsonParser.Deserialize<NIMImageMessage>(json);
    }
    public class NIMImageAttachment
    {
        [JsonProperty("md5")] public string MD5 { get; set; }
        [JsonProperty("size")] public long Size { get; set; }
        [JsonProperty("url")] public string RemoteUrl { get; set; }
        [JsonProperty("name")] public string DisplayName { get; set; }
        [JsonProperty("ext")] public string FileExtension { get; set; }
        [JsonProperty("w")] public int Width { get; set; }
        [JsonProperty("h")] public int Height { get; set; }
    }

    public class MessageArcInfo
    {
        public ResponseCode Response { get; set; }
    }
    public class MessageArcEventArgs : EventArgs
    {
        public MessageArcEventArgs(MessageArcInfo info) { ArcInfo = info; }
        public MessageArcInfo ArcInfo { get; }
    }
    public class NIMReceivedMessage
    {
        public NIMIMMessage MessageContent { get; set; }
    }
    public class NIMReceiveMessageEventArgs : EventArgs
    {
        public NIMReceiveMessageEventArgs(NIMReceivedMessage message) { Message = message; }
        public NIMReceivedMessage Message { get; }
    }

    public class CacheFileInfo { }
    public class ConfigMultiportPushParam { }

    public delegate void LoginResultDelegate(NIMLoginResult result);
    public delegate void LogoutResultDelegate(NIMLogoutResult result);
    public delegate void MultiSpotLoginNotifyResultHandler(NIMMultiSpotLoginNotifyResult result);
    public delegate void KickOtherClientResultHandler(NIMKickOtherResult result);
}

namespace NIM.Session
{
    public enum NIMSessionType { kNIMSessionTypeP2P = 0 }
}

namespace NIM.Messagelog
{
    public class MsglogQueryResult
    {
        public NIMIMMessage[] MsglogCollection { get; set; } = new NIMIMMessage[0];
    }
    public delegate void QueryLogByOptionDelegate(ResponseCode code, string accountId, Session.NIMSessionType sType, MsglogQueryResult result);
    public delegate void DeleteMsglogDelegate(ResponseCode code, string uid, Session.NIMSessionType sType);
}

namespace NimUtility
{
    public interface IJsonObject { }

    /// <summary>Writes a JsonExtension as the JSON object it holds.</summary>
    public class JExtConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Json.JsonExtension);
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteRawValue(((Json.JsonExtension)value).Value);
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var ext = new Json.JsonExtension();
            foreach (var p in JObject.Load(reader).Properties()) ext.AddItem(p.Name, p.Value);
            return ext;
        }
    }

    /// <summary>Hands an object to native code as a pointer and back.</summary>
    public static class DelegateConverter
    {
        public static IntPtr ConvertToIntPtr(object obj) => obj == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(obj));
        public static object ConvertFromIntPtr(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero) return null;
            var handle = GCHandle.FromIntPtr(ptr);
            var obj = handle.Target;
            handle.Free();
            return obj;
        }
    }

    public class Utf8StringMarshaler : ICustomMarshaler
    {
        public static ICustomMarshaler GetInstance(string cookie) => new Utf8StringMarshaler();
        public void CleanUpManagedData(object managedObj) { }
        public void CleanUpNativeData(IntPtr pNativeData) => Marshal.FreeHGlobal(pNativeData);
        public int GetNativeDataSize() => -1;
        public IntPtr MarshalManagedToNative(object managedObj) => Marshal.StringToCoTaskMemUTF8((string)managedObj);
        public object MarshalNativeToManaged(IntPtr pNativeData) => Marshal.PtrToStringUTF8(pNativeData);
    }

    public class SdkCommonSetting : NimJsonObject<SdkCommonSetting>
    {
    }
    public class SdkPrivateServerSetting : NimJsonObject<SdkPrivateServerSetting>
    {
    }
}

namespace NimUtility.Json
{
    public class JsonExtension
    {
        readonly JObject items = new JObject();
        public void AddItem(string key, object value) => items[key] = JToken.FromObject(value);
        public string Value => items.ToString(Formatting.None);
    }

    /// <summary>Reads JSON objects into key-value pairs.</summary>
    public class JsonKeyValuePairConverter : Newtonsoft.Json.Converters.KeyValuePairConverter { }
}

namespace NIMDataFunc { internal static class NIMDataFuncNamespace { } }
namespace nim_ios { internal static class NimIosNamespace { } }
