/*
 * Deletes or archives by plugin name and retention period, returning an int; omitting
 * collectionName passes an empty string.
 */
namespace ZaldeVio.Framework.InternalServices.DataPurge
{
    using System;

    public interface IDataPurge
    {
        int Delete(string pluginName, TimeSpan periodToKeep, string collectionName = "");

        int Archive(string pluginName, TimeSpan periodToKeep, string collectionName = "");
    }
}
