/*
 * Declares one settable string property and no behaviour.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IElectronicPayment
    {
        String legacyId
        {
            get;
            set;
        }
    }
}
