using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.KioskReport
{
    public static class PosDetailsAndStoreWideDetailsForKioskGuestCountExtension
    {
        /// <summary>
        /// Reduces the TLD nodes to the POS and store-wide details, as the kiosk guest count report calls it.
        /// </summary>
        public static PosDetailsAndStoreWideDetailsForKioskGuestCount Reduce(this INodeMap mapper) => new PosDetailsAndStoreWideDetailsForKioskGuestCount(mapper);
    }
}
