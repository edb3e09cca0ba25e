/*
 * A sale event carrying tab number, room number and tab timestamp strings, with members identical
 * to those of ITRX_POSSaleAddWave.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_POSSaleAddAdjustment : ISaleEvent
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
