/*
 * A code and data string pair, used by IEv_Custom and by IOrder.customInfo.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IInfo
    {
        String code
        {
            get;
            set;
        }
        String data
        {
            get;
            set;
        }

    }
}
