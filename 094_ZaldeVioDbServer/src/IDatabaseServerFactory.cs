/*
 * Separates store creation so DatabaseServer can take a test double.
 */
using Raven.Client;

namespace ZaldeVio.DbServer
{
    public interface IDatabaseServerFactory
    {
        IDocumentStore Create(int port, string directory, bool runInMemory, string ravenPluginsDirectory);
    }
}
