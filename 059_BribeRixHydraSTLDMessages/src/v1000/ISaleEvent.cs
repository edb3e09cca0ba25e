/*
 * Base for in-sale events: an int index and a time string, without extending any bus interface.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ISaleEvent
    {
        int index
        {
            get;
            set;
        }
        String time
        {
            get;
            set;
        }
    }
}
