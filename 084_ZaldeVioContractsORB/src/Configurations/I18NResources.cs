/*
 * Holds resource-key format strings; callers fill the {0} and {1} slots, for example with
 * string.Format, to build the key they look up.
 */
namespace ZaldeVio.Contracts.ORB.Configurations
{
    public static class I18NResources
    {
        public const string DefaultTitle = "RES_ORB_DEFAULT_TITLE_{0}";
        public const string PromoMessage = "RES_ORB_PROMO_MESSAGES_{0}";
        public const string InstoreMessage = "RES_ORB_IN_STORE_MESSAGE_{0}";

        /// <summary>
        /// Takes two arguments, unlike the single-slot keys above.
        /// </summary>
        public const string ColumnName = "RES_ORB_SCHED_{0}_COLUMN_{1}";
        public const string ColumnNameAlt = "RES_ORB_SCHED_{0}_COLUMN_ALT_{1}";

        public const string ServiceOrbHeader = "RES_SERVICE_ORB_HEADER";
    }
}
