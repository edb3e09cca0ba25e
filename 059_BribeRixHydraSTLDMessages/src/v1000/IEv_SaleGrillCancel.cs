using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// A grill change was cancelled in the sale. Carries only the position and time of the event within the sale.
    /// </summary>
    public interface IEv_SaleGrillCancel : ISaleEvent
    {
    }
}
