/*
 * A sale event pairing a product code and quantity with a list of IProduct components, each of
 * which is itself a code and a quantity.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_BreakValueMeal : ISaleEvent
    {
        String productCode
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.IProduct> components
        {
            get;
            set;
        }

    }
}
