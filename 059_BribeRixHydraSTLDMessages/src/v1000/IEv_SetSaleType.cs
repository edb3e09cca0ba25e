/*
 * A sale event that sets a sale type string, with a forceExhibition flag.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SetSaleType : ISaleEvent
    {
        String type
        {
            get;
            set;
        }
        bool forceExhibition
        {
            get;
            set;
        }
    }
}
