using System.Globalization;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    /// <summary>
    /// Provides operations & variables for <see cref="CultureInfo"/>.
    /// </summary>
    public static class CultureInfoExtensions
    {
        /// <summary>
        /// Represents the name of <see cref="CultureInfo.InvariantCulture"/> <see cref="CultureInfo"/>.
        /// </summary>
        public const string Neutral = "neutral";

        /// <summary>
        /// Gets the name of the <see cref="CultureInfo"/>.
        /// If <paramref name="cultureInfo"/> is <see cref="CultureInfo.InvariantCulture"/>,
        /// returns <see cref="Neutral"/>.
        /// </summary>
        /// <param name="cultureInfo">
        /// The reference to the <see cref="CultureInfo"/> object.
        /// </param>
        public static string GetName(this CultureInfo cultureInfo)
        {
            // InvariantCulture has an empty Name, so it is matched by LCID and mapped to "neutral"
            // instead.
            if (cultureInfo.LCID != CultureInfo.InvariantCulture.LCID){
                return cultureInfo.Name;
            }

            return Neutral;
        }

        /// <summary>
        /// Returns a <see cref="CultureInfo"/> matching provided <paramref name="cultureName"/>.
        /// If its value is <see cref="Neutral"/>, returns <see cref="CultureInfo.InvariantCulture"/>.
        /// </summary>
        /// <param name="cultureName">The name of the culture.</param>
        /// <returns>
        /// The <see cref="CultureInfo"/> that matches <paramref name="cultureName"/>.
        /// </returns>
        public static CultureInfo ToCultureInfo(this string cultureName)
        {
            // Matching ignores case, so "Neutral" and "NEUTRAL" also give InvariantCulture.
            var isNeutral = string.Equals(cultureName, Neutral, System.StringComparison.InvariantCultureIgnoreCase);

            // Any other name, including null or an unknown one, goes to GetCultureInfo, which
            // throws for names it does not know.
            return isNeutral
                       ? CultureInfo.InvariantCulture
                       : CultureInfo.GetCultureInfo(cultureName);
        }
    }
}
