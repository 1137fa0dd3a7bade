/// <summary>
/// Canvas进行射线检测的关闭和开启的类型
/// </summary>
public enum CanvasGropType
{
    /// <summary>
    /// Implicit values from 0; reordering members changes their numbers.
    /// </summary>
    PromptMessageGroup,//用于消息显示时 
    ChatlistGroup,//显示聊天列表页面时
    ChatMessageGroup,//显示单个对话页面的功能
}
