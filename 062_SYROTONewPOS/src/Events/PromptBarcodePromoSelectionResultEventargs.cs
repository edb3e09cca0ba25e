/*
 * Adds no members to KioskEventArgs, so only its type distinguishes this event.
 */
namespace SYROTO.NewPOS.Events
{
    public class PromptBarcodePromoSelectionResultEventArgs : KioskEventArgs
    {

    }
}
