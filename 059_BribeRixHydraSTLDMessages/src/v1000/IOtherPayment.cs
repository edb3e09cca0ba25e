/*
 * One settable string property, the same member that ICreditSales and IElectronicPayment declare.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IOtherPayment
    {
        String legacyId
        {
            get;
            set;
        }
    }
}
