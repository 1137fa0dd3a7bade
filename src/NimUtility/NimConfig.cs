using Newtonsoft.Json;
using NimUtility;
using UnityEngine;

namespace NimUtility
{
    /// <summary>
    /// SDK start-up settings, read and written through NimJsonObject.
    /// </summary>
    public class NimConfig : NimJsonObject<NimConfig>
    {
        public NimConfig() { }

        /// <summary>
        /// App全局设置
        /// </summary>
        [JsonProperty("global_config")]
        public SdkCommonSetting CommonSetting { get; set; }

        /// <summary>
        /// 私有化服务器配置
        /// </summary>
        [JsonProperty(PropertyName = "private_server_setting", NullValueHandling = NullValueHandling.Ignore)]
        public SdkPrivateServerSetting PrivateServerSetting { get; set; }

        /// <summary>
        /// AppKey
        /// </summary>
        [JsonProperty("app_key")]
        public string AppKey { get; set; }

        /// <summary>
        /// 检验NimConfig参数
        /// </summary>
        /// <returns></returns>
        public bool IsValiad()
        {
            // Only the global settings are required. AppKey and the private server settings may
            // still be null.
            return CommonSetting != null;
        }
    }
}
