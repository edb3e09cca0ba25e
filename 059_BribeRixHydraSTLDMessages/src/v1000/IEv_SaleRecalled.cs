using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// A stored sale was recalled. Carries only the position and time of the event within the sale.
    /// </summary>
    public interface IEv_SaleRecalled : ISaleEvent
    {
    }
}
