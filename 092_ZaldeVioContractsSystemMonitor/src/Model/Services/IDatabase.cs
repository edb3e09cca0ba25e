/*
 * Gives access to a database server through its Url, a typed DatabaseInstance summary, raw JObject
 * statistics and defragmenting one database by name.
 */
using System;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{   
    public interface IDatabase
    {
        Uri Url { get; }
        DatabaseInstance GetDatabaseInfo();
        JObject GetRawJsonStats(bool fullStats);
        void Defragment(string databaseName);
    }
}
