/*
 * A sale event that carries all of the disabled choices as one string.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_DisableChoice : ISaleEvent
    {
        String choiceList
        {
            get;
            set;
        }
    }
}
