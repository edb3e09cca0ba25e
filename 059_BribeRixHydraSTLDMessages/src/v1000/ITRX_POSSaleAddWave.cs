/*
 * A sale event with the same three tab strings as ITRX_POSSaleAddAdjustment, so only the type
 * distinguishes the two.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_POSSaleAddWave : ISaleEvent
    {
        String tabNumber
        {
            get;
            set;
        }
        String roomNumber
        {
            get;
            set;
        }
        String tabTimestamp
        {
            get;
            set;
        }
    }
}
