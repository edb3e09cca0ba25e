/*
 * A node identifier and status, both strings; IEvent declares one on each event.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface INode
    {
        String nodeId
        {
            get;
            set;
        }
        String nodeStatus
        {
            get;
            set;
        }

    }
}
