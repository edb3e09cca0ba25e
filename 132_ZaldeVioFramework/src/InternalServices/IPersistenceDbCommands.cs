/*
 * Database-level commands: drop the collection chosen by the TDocument type argument, sync or
 * async, check whether a database exists, list database names and read a database's Guid.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IPersistenceDbCommands
    {
        void DropCollection<TDocument>();

        Task DropCollectionAsync<TDocument>();

        bool DatabaseExists(string databaseName);

        IEnumerable<string> GetAllDatabaseNames();

        Guid GetDatabaseId(string databaseName);
    }
}
