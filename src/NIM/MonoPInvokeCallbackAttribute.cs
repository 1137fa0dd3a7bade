using System;
using UnityEngine;
namespace NIM
{
    /// <summary>
    /// Methods handed to native code as callbacks need this marker on AOT platforms.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : AOT.MonoPInvokeCallbackAttribute
    {
        public MonoPInvokeCallbackAttribute(Type type) : base(type) { }
    }
    /// <summary>
    /// NIMNative Dynamic Class
    /// </summary>
    public class NativeConfig
    {
        /// <summary>
        /// the library's name of NIM Platform.
        /// </summary>
        public const string NIMNativeDLL = "nim";
        /// <summary>
        /// Library names are given without the platform prefix or file extension.
        /// </summary>
        public const string NIMAudioNativeDLL = "nim_audio";
        public const string NIMHttpNativeDLL = "nim_tools_http";
        public const string ChatRoomNativeDll = "nim_chatroom";
    }
}
