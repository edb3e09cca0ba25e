/*
 * Configuration section of two boolean switches. They decide whether a manager's authorization may
 * override the limit on a single discount's amount and the limit on promoted item quantity.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class ByPassLimit : ConfigurationSectionHolder
	{
		public readonly BooleanParameter IndividualDiscountAmount;
		public readonly BooleanParameter PromoPerItemQuantity;

		public ByPassLimit() : base("ByPassLimit", "Defines if the manager may bypass, through manager's authorization, the limit that defines the maximum discount or quantity of itens")
		{
			// Both switches default to false, so no bypass is allowed unless it is configured.
			IndividualDiscountAmount = new BooleanParameter("IndividualDiscountAmount","Defines if the manager may bypass, through manager's authorization, the limit that defines the maximum discount amount for a specific discount that can be applied in a sale")
				                           {DefaultValue = false};
			PromoPerItemQuantity = new BooleanParameter("PromoPerItemQuantity","Defines if the manager may bypass, through manager authorization, the limit that defines the maximum quantity of items that can be promoted in a sale") {DefaultValue = false};
		}
	}
}
