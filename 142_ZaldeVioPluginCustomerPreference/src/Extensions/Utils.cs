/*
 * Adds a string replace that computes its replacement only when the placeholder is found, as
 * SetUrlFields needs.
 */
namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions
{
    public static class Utils
    {
        public delegate string NewValueDelegate();

        public static string ReplaceDelegate(this string str, string oldValue, NewValueDelegate newValue)
        {
            // The delegate runs at most once, and its single result replaces every occurrence.
            return str.Contains(oldValue) ? str.Replace(oldValue, newValue()) : str;
        }
    }
}
