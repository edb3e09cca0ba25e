/*
 * Declares a single settable string property and nothing else.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ICreditSales
    {
        String legacyId
        {
            get;
            set;
        }

    }
}
