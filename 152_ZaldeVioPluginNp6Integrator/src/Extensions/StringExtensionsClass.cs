/*
 * Builds a service name by appending the numeric name, zero-padded to four digits, to type.
 */
using System.Globalization;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public static class StringExtensionsClass
    {
        #region Methods

        public static string FormatServiceName(this string type, string name)
        {
            // For example, type "SRV" and name "7" give "SRV0007"; a non-numeric name makes
            // int.Parse throw.
            return string.Format("{0}{1}", type, int.Parse(name).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0'));
        }

        #endregion
    }
}
