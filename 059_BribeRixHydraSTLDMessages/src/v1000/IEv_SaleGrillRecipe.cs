/*
 * A sale event holding vmProductCode, productCode and quantity, the same shape as
 * IEv_SaleGrillStart.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleGrillRecipe : ISaleEvent
    {
        String vmProductCode
        {
            get;
            set;
        }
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
    }
}
