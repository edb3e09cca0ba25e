/*
 * Defines an NServiceBus message carrying identification fields and a list of named sections of
 * parameters.
 */
using NServiceBus;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    using System.Collections.Generic;

    public interface IInitMessage : IMessage
    {
        string CODIdentifier { get; set; }

        string Name { get; set; }

        string ID { get; set; }

        string Version { get; set; }

        List<IInitSection> Sections { get; set; }
    }
}
