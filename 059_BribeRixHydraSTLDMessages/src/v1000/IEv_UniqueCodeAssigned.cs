/*
 * A sale event carrying a list of IUniqueCode entries, the same list type that IOrder holds.
 */
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_UniqueCodeAssigned : ISaleEvent
    {
        List<BribeRix.Hydra.STLD.Messages.v1000.IUniqueCode> uniqueCodes
        {
            get;
            set;
        }
    }
}
