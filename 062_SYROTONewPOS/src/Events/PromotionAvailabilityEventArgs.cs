/*
 * Event data that adds a single PromotionsAvailable flag, false by default.
 */
namespace SYROTO.NewPOS.Events
{
    public class PromotionAvailabilityEventArgs : KioskEventArgs
    {
        public bool PromotionsAvailable { get; set; }
    }
}
