/*
 * Carries a summary of earlier delivery, set by the raiser after construction.
 */
using SYROTO.NewPOS.Entities;

namespace SYROTO.NewPOS.Events
{
    public class DeliveryEarlierEventArgs : KioskEventArgs
    {
        public DeliveryEarlierSummary DeliveryEarlierSummary { get; set; }

        public DeliveryEarlierEventArgs() : base() { }
    }
}
