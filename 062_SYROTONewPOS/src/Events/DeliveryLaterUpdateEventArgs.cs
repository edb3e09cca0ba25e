/*
 * Event arguments carrying each item index's new delivery-later status as a bool.
 */
#region Using

using System.Collections.Generic;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class DeliveryLaterUpdateEventArgs : KioskEventArgs
    {
         public Dictionary<int, bool> UpdatedStatusByItemIndex { get; set; }
    }
}
