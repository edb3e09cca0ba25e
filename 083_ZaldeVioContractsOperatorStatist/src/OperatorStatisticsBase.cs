using System;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.OperatorStatistics
{
  /// <summary>
  /// This class is the base class for services for Operator Statistics.
  /// </summary>
  public abstract class OperatorStatisticsBase : ServiceBase, IOperatorStatistics
  {
    /// <summary>
    /// Get the value for specific Operator alone.
    /// </summary>
    /// <param name="businessDay">Current business day in system</param>
    /// <param name="operatorId">Operator Id to fetch current statistics data</param>
    /// <returns>Returns the Operator statistics instance as requested by operator id</returns>
    public abstract OperatorStatisticData GetStatistics(DateTime businessDay, string operatorId);

    /// <summary>
    /// Update Statistics method to save the operator statistics
    /// </summary>
    /// <param name="operatorStatistics">Get the operator statistics data</param>
    public abstract void UpdateStatistics(OperatorStatisticData operatorStatistics);
  }
}
