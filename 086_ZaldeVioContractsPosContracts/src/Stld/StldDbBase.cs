using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Stld
{
	/// <summary>
	/// Represents the base class for STLD service implementations
	/// </summary>
	public abstract class StldDbBase : ServiceBase, IStldDb
	{
        /// <summary>
        /// Stores the specified stld xml
        /// </summary>
        /// <param name="xml">The STLD xml to be stored</param>
        public abstract void Store(string xml);

        /// <summary>
        /// Queries for STLD xml information given a specific filter
        /// </summary>
        /// <param name="info">The filter</param>
        /// <returns>The result of the query (empty otherwise)</returns>
		public abstract string Query(StldQueryInfo info = null);
	}
}
