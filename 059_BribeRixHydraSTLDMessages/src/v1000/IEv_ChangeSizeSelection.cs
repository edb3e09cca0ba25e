/*
 * A sale event naming a product and its quantity, with the chosen size held as an integer.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_ChangeSizeSelection : ISaleEvent
    {
        String productCode
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
        int sizeSelected
        {
            get;
            set;
        }
    }
}
