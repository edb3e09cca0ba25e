/*
 * A sale event that adds only a type string to index and time.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleEnd : ISaleEvent
    {
        String type
        {
            get;
            set;
        }
    }
}
