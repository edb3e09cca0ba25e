/*
 * Defines an NServiceBus message that identifies an order, a register and one or more assembly
 * monitors, along with a pick up flag, send time and display number.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.ORB.Messages.v1000
{
    public interface IOrderReadyMessage : NServiceBus.IMessage
    {
        string OrderIdentifier { get; set; }
        string RegisterIdentifier { get; set; }
        string AssemblyMonitorIdentifier { get; set; }

        string[] AllAssemblyMonitorIdentifiers { get; set; }

        bool PickUpReady { get; set; }
        DateTime SendTime { get; set; }
        string DisplayOrderNumber { get; set; }
    }
}
