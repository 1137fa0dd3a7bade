public enum EliminateMode 
{
    /// <summary>
    /// Implicit values from 0; adding members in between shifts the later ones.
    /// </summary>
    TipsMessage,//普通消息的销毁
    ChatMeaasge,//聊天消息的销毁
    ChatListMessage,//聊天列表页面的销毁
}
