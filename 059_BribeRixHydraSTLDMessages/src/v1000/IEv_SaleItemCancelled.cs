/*
 * A sale event that cancels a quantity of a product code, with a forcedCancel flag marking the
 * forced case.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleItemCancelled : ISaleEvent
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
        bool forcedCancel
        {
            get;
            set;
        }

    }
}
