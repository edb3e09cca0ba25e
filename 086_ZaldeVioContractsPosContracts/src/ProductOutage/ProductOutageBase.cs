using System.Collections.Generic;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.ProductOutage
{
	/// <summary>
	/// Represents the base class for Product Outage service
	/// </summary>
	public abstract class ProductOutageBase : ServiceBase, IProductOutage
	{
        /// <summary>
        /// Returns all product outages
        /// </summary>
		public abstract IEnumerable<int> GetOutageProducts();
	}
}
