using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NimUtility.Json
{
    /// <summary>
    /// Json Parser.
    /// </summary>
   public class JsonParser
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string json)
        {
            // Any parse error and any null or empty input all give default(T), so
            // callers cannot tell them apart.
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    var set = new JsonSerializerSettings();
                    // Null JSON values are skipped and leave the target members at their defaults.
                    set.NullValueHandling = NullValueHandling.Ignore;
                    // Every method here adds JExtConverter, so serialized and parsed text go
                    // through the same converter.
                    set.Converters.Add(new JExtConverter());
                    return JsonConvert.DeserializeObject<T>(json, set);
                }
            }
            catch (JsonException)
            {
            }
            catch (Exception)
            {               
            }
            return default(T);
        }

        /// <summary>
        /// From the json.
        /// </summary>
        /// <param name="json">JSON.</param>
        public static IDictionary<string, object> FromJson(string json)
        {
            // Returns null on any failure. JsonKeyValuePairConverter is only added on this path.
            try
            {
                var set = new JsonSerializerSettings();
                set.NullValueHandling = NullValueHandling.Ignore;
                set.Converters.Add(new JExtConverter());
                set.Converters.Add(new JsonKeyValuePairConverter());
                return JsonConvert.DeserializeObject<IDictionary<string, object>>(json, set);
            }
            catch (JsonException )
            {
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Deserialize the specified json.
        /// </summary>
        /// <param name="json">JSON.</param>
        public static object Deserialize(string json)
        {
            // An object target lets Newtonsoft return its own token types (JObject, JArray,
            // values) rather than a specific class.
            return Deserialize<object>(json);
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <returns>The object.</returns>
        /// <param name="json">JSON.</param>
        public static object DeserializeObject(string json)
        {
            return Deserialize(json);
        }

        /// <summary>
        /// Deserializes the anonymous type.
        /// </summary>
        /// <returns>The anonymous type.</returns>
        /// <param name="value">Value.</param>
        /// <param name="anonymousType">Anonymous type.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T DeserializeAnonymousType<T>(String value, T anonymousType)
        {
            // Uses no settings and catches nothing, so parse errors reach the caller.
            return JsonConvert.DeserializeAnonymousType(value, anonymousType);
        }

        /// <summary>
        /// Serialize the specified obj.
        /// </summary>
        /// <param name="obj">Object.</param>
        public static string Serialize(object obj, bool ignoreDefaultValue = false)
        {
            // A null object gives an empty string, not "null".
            if (obj != null)
            {               
                var set = new JsonSerializerSettings();
                set.NullValueHandling = NullValueHandling.Ignore;
                if (ignoreDefaultValue)
                {
                    // Members equal to their type's default are also left out.
                    set.DefaultValueHandling = DefaultValueHandling.Ignore;
                }
                set.Converters.Add(new JExtConverter());
                return JsonConvert.SerializeObject(obj, Formatting.None, set);
            }
            return string.Empty;
        }

        /// <summary>
        /// Serialize the object with Indented
        /// </summary>
        /// <param name="obj"></param>
        public static string SerializeWithIndented(object obj)
        {
            // A null object is serialized by Newtonsoft as "null".
            var set = new JsonSerializerSettings();
            set.NullValueHandling = NullValueHandling.Ignore;
            set.Converters.Add(new JExtConverter());
            return JsonConvert.SerializeObject(obj, Formatting.Indented, set);
        }

        /// <summary>
        /// Jsons the specified bag.
        /// </summary>
        /// <returns>The json.</returns>
        /// <param name="bag">Bag.</param>
        public static string ToJson(IDictionary<string, object> bag)
        {
            return Serialize(bag);
        }
    }
}
