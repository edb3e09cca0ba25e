/*
 * Carries a barcode promotion selection, set by the raiser after construction.
 */
using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
    public class BarcodePromoSelectionEventArgs : KioskEventArgs
    {
        public BarcodePromoSelection BarcodePromoSelection { get; set; }

        public BarcodePromoSelectionEventArgs() : base() { }
    }
}
