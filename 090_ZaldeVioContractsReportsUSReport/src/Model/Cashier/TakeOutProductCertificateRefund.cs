/*
 * Computes the refund counterpart of the take-out gift certificate figure. It keeps the same gift
 * coupon family group and the same two gift certificate codes, lets only the refund operation type
 * through, and reduces the product mix with the take-out reducer.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Taken from EOD Request T1.1 Sheet
	/// </summary>
	public class TakeOutProductCertificateRefund : IProductCertificate, IProductCertificateAmount, IProductCertificateQuantity
	{
		public TakeOutProductCertificateRefund(IFamilyGroupSource mapper)
		{
			//Cetificado de Regalo (Gift Certificate)
			var reduce =
				mapper
					.FamilyGroup()
					.WhereGroupNameEquals(FamilyGroupName.GIFT_COUPON)
					.Product()
					.WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
					.OperationType()
					.WhereTypeNameIn(OperationTypes.REFUND)
					.ProductMix()
					.Reduce<ProductMixTakeOut>();

			// Quantity and amount are read from the same reduced value, so they cover the same
			// refunds.
			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
