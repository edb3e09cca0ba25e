/*
 * A sale event carrying the disabled choices as one string, along with tenderPersisted and
 * multiOrder flags.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleStart : ISaleEvent
    {
        String disabledChoices
        {
            get;
            set;
        }
        bool tenderPersisted
        {
            get;
            set;
        }
        bool multiOrder
        {
            get;
            set;
        }
    }
}
