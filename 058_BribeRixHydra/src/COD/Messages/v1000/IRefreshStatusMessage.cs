/*
 * Defines an NServiceBus message carrying identification fields and a single refresh status
 * header.
 */
using NServiceBus;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IRefreshStatusMessage : IMessage
    {
        string CODIdentifier { get; set; }

        string Name { get; set; }

        string ID { get; set; }

        string Version { get; set; }

        IRefreshStatusHeader RefreshStatusHeader { get; set; }
    }
}
