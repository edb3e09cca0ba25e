/*
 * Same shape as IDeposit: an id, a description, a value with its before-discount and before-promo
 * variants as doubles, and a taxChain list. The two interfaces share no base type, so code cannot
 * handle both through one parameter type.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IFee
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
