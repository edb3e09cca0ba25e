using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// The order was voided inside the sale. Carries only the position and time of the event within the sale.
    /// </summary>
    public interface ITRX_VoidOrder : ISaleEvent
    {
    }
}
