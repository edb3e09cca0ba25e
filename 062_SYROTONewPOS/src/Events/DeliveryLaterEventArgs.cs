/*
 * Event arguments that hand a delivery-later summary to kiosk event handlers.
 */
#region Using

using SYROTO.NewPOS.Entities;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class DeliveryLaterEventArgs : KioskEventArgs
    {
        public DeliveryLaterSummary DeliveryLaterSummary { get; set; }
    }
}
