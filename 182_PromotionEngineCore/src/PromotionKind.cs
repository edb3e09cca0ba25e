/*
 * Distinguishes promotions from offers, with implicit values Promotion 0 and Offer 1.
 */
namespace PromotionEngine.Core
{
    public enum PromotionKind
    {
        Promotion,
        Offer
    }
}
