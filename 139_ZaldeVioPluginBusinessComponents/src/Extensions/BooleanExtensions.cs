/*
 * Renders a boolean as lowercase "true" or "false", unlike bool.ToString.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Extensions
{
    public static class BooleanExtensions
    {
        public static string ToLowerString(this bool value)
        {
            return value ? "true" : "false";
        }
    }
}
