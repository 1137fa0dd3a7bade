/*
 * Base for JSON-backed types where T is the subclass itself, so the static Deserialize returns the
 * concrete type. Serialize passes IgnoreDefauleValue to JsonParser, so subclasses override it to
 * omit default value-type fields.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using NimUtility.Json;

namespace NimUtility
{
    public class NimJsonObject<T> : IJsonObject where T : NimJsonObject<T>
    {
        public NimJsonObject() { }

        public virtual string Serialize()
        {
            return JsonParser.Serialize(this, IgnoreDefauleValue);
        }

        public virtual string SerializeWithIndented()
        {
            return JsonParser.SerializeWithIndented(this);
        }

        public static T Deserialize(string json)
        {
            // JsonParser.Deserialize also returns default(T), which is null here, on its own parse
            // failures.
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonParser.Deserialize<T>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 忽略值类型的默认值
        /// </summary>
        [JsonIgnore]
        protected virtual bool IgnoreDefauleValue { get; set; }

        [JsonIgnore]
        public string JSON
        {
            get;
            set;
        }
    }
}
