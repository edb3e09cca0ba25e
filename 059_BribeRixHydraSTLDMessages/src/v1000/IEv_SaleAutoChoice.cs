using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// A choice made automatically in the sale. Carries only the position and time of the event within the sale.
    /// </summary>
    public interface IEv_SaleAutoChoice : ISaleEvent
    {
    }
}
