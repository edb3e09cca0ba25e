/*
 * Reads an XML attribute as an integer or a boolean, falling back to the supplied default.
 */
using System.Xml.Linq;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    internal static class XAttributeExtensions
    {
        public static int GetIntegerValueOrDefault(this XAttribute attribute, int @default = default)
        {
            // A null attribute makes the whole chain null, and ?? then supplies the default; a
            // null from the conversion helper is replaced by GetValueOrDefault.
            return attribute?.Value.ToNullableInteger()
                .GetValueOrDefault(@default) ?? @default;
        }

        public static bool GetBooleanValueOrDefault(this XAttribute attribute, bool @default = default)
        {
            return attribute?.Value.ToNullableBoolean()
                .GetValueOrDefault(@default) ?? @default;
        }
    }
}
