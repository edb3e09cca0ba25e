/*
 * Exposes string.IsNullOrWhiteSpace as an extension method that can be called on a null reference.
 */
namespace ZaldeVio.Plugin.Multichannel.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string @string)
        {
            return string.IsNullOrWhiteSpace(@string);
        }
    }
}
