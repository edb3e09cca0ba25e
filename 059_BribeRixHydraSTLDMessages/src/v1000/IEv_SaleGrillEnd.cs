/*
 * A sale event that adds only a type string to ISaleEvent's index and time.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleGrillEnd : ISaleEvent
    {
        String type
        {
            get;
            set;
        }

    }
}
