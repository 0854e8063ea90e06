using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace WebAppELS
{
    /// <summary>
    /// JSON and base64 conversions of the API. Property names are written in lower case; a web
    /// model is written through its API interface (InterfaceContractResolver).
    /// </summary>
    public static class SerializationHelper
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new InterfaceContractResolver()
        };

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value, JsonSettings);
        }

        // The keys are written as they are.
        public static string KeyValueToJson(Dictionary<string, string> keyValues)
        {
            return JsonConvert.SerializeObject(keyValues);
        }

        // UTF-8 text to base64.
        public static string ToBase64(string text)
        {
            return text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        // Base64 to UTF-8 text.
        public static string FromBase64(string base64)
        {
            return base64 == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        public static string ToBase64String(byte[] bytes)
        {
            return bytes == null ? null : Convert.ToBase64String(bytes);
        }

        public static byte[] FromBase64String(string base64)
        {
            return string.IsNullOrEmpty(base64) ? null : Convert.FromBase64String(base64);
        }
    }
}
