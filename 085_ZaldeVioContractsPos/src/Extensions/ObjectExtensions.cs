/*
 * Deep-copies an object by serializing it to JSON with Json.NET and deserializing that text into a
 * new T.
 */
using Newtonsoft.Json;
namespace ZaldeVio.Contracts.Pos.Extensions
{
    public static class ObjectExtensions
    {
        public static T Clone<T>(this T objToBeCloned)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(objToBeCloned));
        }
    }
}
