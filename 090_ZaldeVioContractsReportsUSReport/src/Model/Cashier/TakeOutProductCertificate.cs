/*
 * Computes the quantity and amount of take-out gift certificate sales. The gift coupon family
 * group is narrowed to the two gift certificate product codes and to the sale and discount
 * operation types, and the product mix is then reduced with the take-out reducer.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TakeOutProductCertificate : IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
	{
		public TakeOutProductCertificate(IFamilyGroupSource mapper)
		{
			var reduce =
				mapper
					.FamilyGroup()
					.WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
					.Product()
					.WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
					.OperationType()
					.WhereTypeNameIn(OperationTypes.SALE, OperationTypes.DISCOUNT)
					.ProductMix()
					.Reduce<ProductMixTakeOut>();
			// Amount and quantity come from one reduction, so they always describe the same
			// filtered set.
			Amount = reduce.Value.Amount;
			Quantity = reduce.Value.Quantity;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
