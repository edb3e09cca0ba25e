/*
 * Passes on the deal-limit result as the raw string it was given, with no parsing.
 */
namespace SYROTO.NewPOS.Events
{
    public class DealLimitResultEventArgs : KioskEventArgs
    {
        public string AreDealsInsideLimitResult { get; set; }

        public DealLimitResultEventArgs(string areDealsInsideLimit)
        {
            this.AreDealsInsideLimitResult = areDealsInsideLimit;
        }
    }
}
