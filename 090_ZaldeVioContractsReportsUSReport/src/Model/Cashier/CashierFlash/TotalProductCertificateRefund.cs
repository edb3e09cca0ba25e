/*
 * Computes the refunded product-certificate amount for one cashier. It differs from the
 * certificate sale total only in passing REFUND alone to GetProductCard; filtering is the same:
 * first operator session, then products matching both cashier id and login.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    public class TotalProductCertificateRefund : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        #region Fields

        private readonly OperatorSession _operatorSession;

        #endregion

        #region Properties

        public decimal Amount { get; }
        
        #endregion

        #region Constructors

        public TotalProductCertificateRefund(IProductMixPosMap mapper, OperatorSession operatorSession)
        {      
            // Set before GetProductCard so FilterBy sees it if that call reaches it.
            _operatorSession = operatorSession;
            
            // Only REFUND operations count, so sales and discounts in the same data are left out
            // of Amount.
            Amount = GetProductCard(mapper, OperationTypes.REFUND).Amount;
        }

        #endregion

        #region Methods

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            // Uses the first operator session found in the map.
            return mapper.FindFirstOperator();
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            return mapper.WhereIdEquals(_operatorSession.CashierId).WhereLoginEquals(_operatorSession.Login).Product();
        }

        #endregion        
    }
}
