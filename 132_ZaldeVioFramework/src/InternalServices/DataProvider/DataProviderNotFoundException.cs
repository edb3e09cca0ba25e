using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.InternalServices.DataProvider
{
    /// <summary>
    /// No running data provider offers the data type asked for.
    /// </summary>
    [Serializable]
    public class DataProviderNotFoundException : Exception
    {
        public DataProviderNotFoundException(string dataType)
            : base("No data provider was found for data type {0}.".Fmt(dataType))
        {
        }

        protected DataProviderNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
