/*
 * Configuration section pairing a currency amount cap with a coupon count cap, both applied per
 * sale before manager authorization is needed. Both parameters are created in field initializers,
 * which run before the base constructor.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class CouponLimit : ConfigurationSectionHolder
	{
		public readonly DecimalParameter Amount = new DecimalParameter("Amount", "Defines the maximum deduction amount limit (in currency) allowed in a sale without manager authorization");
		public readonly IntParameter Quantity = new IntParameter("Quantity","Defines the maximum quantity of coupons allowed in a sale without manager authoriza-tion");

		public CouponLimit() : base("CouponLimit","Defines the maximum deduction or quantity of coupons allowed in a sale without manager authorization")
		{}
	}
}
