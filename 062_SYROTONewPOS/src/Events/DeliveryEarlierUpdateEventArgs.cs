/*
 * Maps item indexes to their updated delivery-earlier status, set by the raiser.
 */
using System.Collections.Generic;
using SYROTO.NewPOS.Entities;

namespace SYROTO.NewPOS.Events
{
    public class DeliveryEarlierUpdateEventArgs : KioskEventArgs
    {
        public Dictionary<int, bool> UpdatedStatusByItemIndex { get; set; }

        public DeliveryEarlierUpdateEventArgs() : base() { }
    }
}
