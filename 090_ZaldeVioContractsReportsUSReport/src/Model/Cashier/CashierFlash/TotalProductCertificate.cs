/*
 * Computes the product-certificate total for one cashier from product-mix data. The constructor
 * stores the operator session, then asks the ProductCertificate base for the card covering both
 * SALE and DISCOUNT operations and keeps its Amount. The overrides pick the first operator session
 * and narrow products to those matching both cashier id and login.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.CashierFlash
{
    public class TotalProductCertificate : ProductCertificate<ProductMixTotalReduce>, IProductCertificateAmount
    {
        #region Fields

        private readonly OperatorSession _operatorSession;

        #endregion

        #region Properties

        public decimal Amount { get; }
        
        #endregion

        #region Constructors

        public TotalProductCertificate(IProductMixPosMap mapper, OperatorSession operatorSession)
        {
             // Set before GetProductCard so FilterBy sees it if that call reaches it.
             _operatorSession = operatorSession;
            
            Amount = GetProductCard(mapper, OperationTypes.SALE, OperationTypes.DISCOUNT).Amount;
        }

        #endregion

        #region Methods

        public override IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            return mapper.FindFirstOperator();
        }

        public override IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            // Both id and login must match, so a session with the right id but another login
            // contributes nothing.
            return mapper.WhereIdEquals(_operatorSession.CashierId).WhereLoginEquals(_operatorSession.Login).Product();
        }

        #endregion        
    }
}
