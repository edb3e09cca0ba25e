using System;
using System.ServiceModel;
using System.ServiceModel.Web;

using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.OperatorStatistics
{
    /// <summary>
    /// This class is the service used to store Operator Statistic Information.
    /// </summary>
    [ServiceContract]
    public interface IOperatorStatistics : IService
    {
        /// <summary>
        /// Get the value for specific Operator alone.
        /// </summary>
        /// <param name="businessDay">Current business day in system</param>
        /// <param name="operatorId">Operator Id to fetch current statistics data</param>
        /// <returns>Returns the Operator statistics instance as requested by operator id</returns>
        [WebGet]
        [OperationContract]
        OperatorStatisticData GetStatistics(DateTime businessDay, string operatorId);

        /// <summary>
        /// Update Statistics method to save the operator statistics
        /// </summary>
        /// <param name="operatorStatistics">Get the operator statistics data</param>
        /// <remarks>The template is the default one, written out because Mono's formatter would
        /// otherwise put the data in the query string.</remarks>
        [WebInvoke(UriTemplate = "UpdateStatistics")]
        [OperationContract]
        void UpdateStatistics(OperatorStatisticData operatorStatistics);
    }
}
