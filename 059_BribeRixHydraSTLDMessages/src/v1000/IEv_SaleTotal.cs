using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// The sale reached its total. Carries only the position and time of the event within the sale.
    /// </summary>
    public interface IEv_SaleTotal : ISaleEvent
    {
    }
}
