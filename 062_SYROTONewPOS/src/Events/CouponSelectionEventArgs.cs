/*
 * Holds the single promotion chosen; the raiser sets it after construction.
 */
using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
    public class CouponSelectionEventArgs : KioskEventArgs
    {
        public PromoProduct Promotion { get; set; }

        public CouponSelectionEventArgs() : base() { }
    }
}
