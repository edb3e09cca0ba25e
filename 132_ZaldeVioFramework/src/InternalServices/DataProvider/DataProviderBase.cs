namespace ZaldeVio.Framework.InternalServices.DataProvider
{
    using System.Collections.Generic;
    using ZaldeVio.Framework.ServiceContracts;

    /// <summary>
    /// Base of the plugins that generate data on request: a service plugin that names the data
    /// types it knows and generates each of them.
    /// </summary>
    public abstract class DataProviderBase : ServiceBase, IDataProvider
    {
        public abstract string[] GetDataTypes();

        public abstract string Generate(string dataType, IDictionary<string, object> parameters);
    }
}
