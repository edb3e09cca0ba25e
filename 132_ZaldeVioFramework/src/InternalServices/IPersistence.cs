/*
 * Opens synchronous or asynchronous sessions, both IDisposable, and exposes database-level
 * commands.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System.ServiceModel;
    using Persistence;

    public interface IPersistence
    {
        IPersistenceSession OpenSession();

        IAsyncPersistenceSession OpenAsyncSession();

        IPersistenceDbCommands DbCommands { get; }
    }
}
