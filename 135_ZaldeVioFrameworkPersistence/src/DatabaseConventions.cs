/*
 * Static helpers for reaching a node's Raven database: building its URL, creating a document store
 * with the framework's conventions, and naming its microkernel database.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;

    using ZaldeVio.Framework.Microkernel.Network;

    using Raven.Client.Document;

    public static class DatabaseConventions
    {
        public static string DatabaseUrl(RemoteInstance instance)
        {
            return "{0}{1}{2}:{3}".Fmt(
                instance.RemoteHttpUri.Scheme, Uri.SchemeDelimiter, instance.RemoteHttpUri.Host, instance.DatabasePort);
        }

        public static DocumentStore CreateDatabaseClient(string url, string defaultDatabase = null)
        {
            var store =
                new DocumentStore
                {
                    Url = url,
                    Conventions = new PersistenceConventions()
                };

            // A null, empty or whitespace name leaves DefaultDatabase as the new store has it.
            if (!string.IsNullOrWhiteSpace(defaultDatabase))
            {
                store.DefaultDatabase = defaultDatabase;
            }

            return store;
        }

        public static string GetMicrokernelDatabaseName(string instanceName)
        {
            // For instance "Alpha" the result is "Alpha.Microkernel".
            return instanceName + ".Microkernel";
        }
    }
}
