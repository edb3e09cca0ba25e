using Newtonsoft.Json;

namespace SYROTO.Common
{
    /// <summary>
    /// JSON text of the kiosk's messages and settings, through Json.NET (which honours the
    /// DataContract/DataMember attributes of the message classes).
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// The message under its runtime type, so the members of a subclass are written.
        /// </summary>
        public static string ToJSON(this IMessage message)
        {
            return JsonConvert.SerializeObject(message);
        }

        /// <summary>
        /// The object that the JSON text describes; numbers written as strings are converted.
        /// </summary>
        public static T ToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
