/*
 * Declares two settable string properties and no behaviour; implementers supply the storage.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IBOG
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
    }
}
