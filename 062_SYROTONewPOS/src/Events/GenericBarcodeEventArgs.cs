/*
 * Carries one generic barcode selection, set by the raiser after construction.
 */
using SYROTO.NewPOS.Entities.Barcode;

namespace SYROTO.NewPOS.Events
{
    public class GenericBarcodeEventArgs : KioskEventArgs
    {
        public GenericBarcode GenericBarcodeSelection { get; set; }

        public GenericBarcodeEventArgs() : base() { }
    }
}
