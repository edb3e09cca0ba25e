/*
 * IBOG's two string properties plus a double amount, though the two interfaces share no base type.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IGiftCoupon
    {
        String legacyId
        {
            get;
            set;
        }
        String operatorDefined
        {
            get;
            set;
        }
        double amount
        {
            get;
            set;
        }

    }
}
