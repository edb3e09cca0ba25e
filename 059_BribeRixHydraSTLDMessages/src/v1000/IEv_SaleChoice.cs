/*
 * A sale event that binds a choice code to a product code, with a quantity.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleChoice : ISaleEvent
    {
        String choiceCode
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
