/*
 * A sale event that inherits index and time from ISaleEvent and adds a saleIndex, a quantity and a
 * product code.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEV_SaleIncrementItemQty : ISaleEvent
    {
        int saleIndex
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
        String productCode
        {
            get;
            set;
        }
        
    }
}
