// Stand-in for NServiceBus 1.9/2.0 (IMessage, IBus, IStartableBus): only the members the Hydra parts call.
namespace NServiceBus
{
    /// <summary>Marks a class or interface as a bus message.</summary>
    public interface IMessage
    {
    }

    public interface IBus
    {
        /// <summary>Sends each message to every queue subscribed to its type.</summary>
        void Publish<T>(params T[] messages) where T : IMessage;

        /// <summary>Creates an object for a message interface (a generated class with plain properties).</summary>
        T CreateInstance<T>() where T : IMessage;
    }

    public interface IStartableBus : IBus
    {
        IBus Start();
    }
}
