/*
 * A sale event that applies an operation string to a component code, with a quantity.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleGrillOper : ISaleEvent
    {
        String componentCode
        {
            get;
            set;
        }
        String operation
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
    }
}
