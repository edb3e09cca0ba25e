/*
 * A sale event that attaches an integer qualifier to a component code.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleGrillQualifier : ISaleEvent
    {
        String componentCode
        {
            get;
            set;
        }
        int qualifier
        {
            get;
            set;
        }
    }
}
