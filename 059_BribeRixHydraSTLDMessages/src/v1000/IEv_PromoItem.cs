/*
 * A sale event for a promotional line: a product code, a quantity, a double amount and a type
 * string that is not interpreted here.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_PromoItem : ISaleEvent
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
        double amount
        {
            get;
            set;
        }
        String type
        {
            get;
            set;
        }
    }
}
