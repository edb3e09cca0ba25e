using System;
using System.ServiceModel;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Stld
{
    /// <summary>
    /// Both operations carry XML as plain strings, so callers parse and validate it themselves.
    /// </summary>
    [ServiceContract]
    public interface IStldDb : IService
    {
        /// <summary>
        /// Stores STLD XML inside the database.
        /// </summary>
        /// <param name="xml">String containing XML with data.</param>
        [OperationContract]
        void Store(string xml);

        /// <summary>
        /// Executes a query on the database.
        /// </summary>
        /// <param name="info">Query structure. Null means no query - the result will contain all XMLs.</param>
        /// <returns>XML string with query result.</returns>
        [OperationContract]
        string Query(StldQueryInfo info = null);
    }
}
