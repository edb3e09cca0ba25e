/*
 * Names the four states the barcode status queries can return.
 */
namespace SYROTO.Services.Barcodes
{
    public enum BarcodeStatus
    {
        Available,
        Locked,
        Used,
        New
    }
}
