/*
 * Configuration section with an order amount threshold and a per-item quantity threshold. Per
 * their descriptions, exceeding either requires manager authorization before the order can
 * proceed.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class SaleLimit : ConfigurationSectionHolder
	{
		public readonly DecimalParameter Amount = new DecimalParameter("Amount", "Defines the sales amount limit (in currency) of an order for requiring manager authorization to proceed");
		public readonly IntParameter Quantity = new IntParameter("Quantity","Defines the sales quantity limit for a single item in an order for requiring manager authorization to proceed");

		public SaleLimit() : base("SaleLimit","Defines parameters related to sales limit of an order for requiring manager authorization to proceed")
		{}
	}
}
