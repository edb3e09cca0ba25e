/*
 * Event arguments carrying a list of GrillList entries and a flag named bChanged.
 */
#region Using

using System.Collections.Generic;
using SYROTO.NewPOS.Entities;

#endregion

namespace SYROTO.NewPOS.Events
{
    public class GrillListEventArgs : KioskEventArgs 
    {
        public bool bChanged { get; set; }

        public List<GrillList> GrillList { get; set; }
    }
}
