/*
 * A sale event naming a choice code and a quantity; unlike IEv_SaleChoice, it has no product code.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleClearChoice : ISaleEvent
    {
        String choiceCode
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
