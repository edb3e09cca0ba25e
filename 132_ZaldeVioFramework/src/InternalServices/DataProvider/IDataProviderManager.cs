/*
 * A non-service interface with the same Generate signature as IDataProvider, plus a check for one
 * data type and the full supported list.
 */
namespace ZaldeVio.Framework.InternalServices.DataProvider
{
    using System.Collections.Generic;

    public interface IDataProviderManager
    {
        string Generate(string dataType, IDictionary<string, object> parameters);

        bool IsDataTypeSupported(string dataType);

        string[] GetSupportedDataTypes();
    }
}
