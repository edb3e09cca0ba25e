/*
 * A sale event recording a conversion from originalProductCode to newProductCode for a quantity,
 * with a forced flag alongside.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_ConvertProduct : ISaleEvent
    {
        String newProductCode
        {
            get;
            set;
        }
        String originalProductCode
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
        bool forced
        {
            get;
            set;
        }
    }
}
