/*
 * Configuration section of reduction limits, split by whether the order has reached the Total or
 * Tender screens. Before that point it holds an item count and an amount; after it, an amount and
 * an item count. BusinessLimits.ReductionValidationMode defines how reductions are allowed, and
 * CrewLimit.TredDaily caps reductions per operator per day.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class Tred : ConfigurationSectionHolder
	{
		public readonly IntParameter BeforeTotal = new IntParameter("BeforeTotal", "Defines the limit for the number of items that can be reduced from an order before going to the 'Total' or 'Tender' screens");
		public readonly DecimalParameter AfterTotalAmount = new DecimalParameter("AfterTotalAmount", "Defines the monetary limit that can be reduced from an order after going to the 'Total' or 'Tender' screens");
		public readonly IntParameter AfterTotalQuantity = new IntParameter("AfterTotalQuantity", "Defines the limit for the number of items that can be reduced from an order after going to the 'Total' or 'Tender' screens");
		public readonly DecimalParameter AmountBeforeTotal = new DecimalParameter("AmountBeforeTotal","Defines the amount of items reduction that can be made without the manager authorization for POS");
		public Tred() : base("Tred", "Defines limits that can be reduced from an order before going to the 'Total' or 'Tender' screens.")
		{}
	}
}
