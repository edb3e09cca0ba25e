/*
 * Extends the v1000 order ready message with a text order state while keeping every v1000 member.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.ORB.Messages.v1000;
using NServiceBus;

namespace BribeRix.Hydra.ORB.Messages.v2000
{
    public interface IOrderReadyMessage : BribeRix.Hydra.ORB.Messages.v1000.IOrderReadyMessage, IMessage
    {
        string OrderState { get; set; }
    }
}
