/*
 * A deposit line with an id, a description, three double amounts and a list of ITaxChain entries.
 * The amounts are doubles, so sums of them carry floating-point rounding, and nothing here
 * initializes the taxChain list. IOrder holds a list of these.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IDeposit
    {
        String id
        {
            get;
            set;
        }
        String description
        {
            get;
            set;
        }
        double value
        {
            get;
            set;
        }
        double valueBeforeDiscount
        {
            get;
            set;
        }
        double valueBeforePromo
        {
            get;
            set;
        }
        List<BribeRix.Hydra.STLD.Messages.v1000.ITaxChain> taxChain
        {
            get;
            set;
        }
    }
}
