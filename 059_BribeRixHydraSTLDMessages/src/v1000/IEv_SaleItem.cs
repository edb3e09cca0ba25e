/*
 * A sale event for a product code that carries both a quantity and an updatedQuantity.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleItem : ISaleEvent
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
        int updatedQuantity
        {
            get;
            set;
        }
    }
}
