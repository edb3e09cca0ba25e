/*
 * Runs the same hook pipeline as ProductCard but reduces only the two gift-certificate product
 * codes. GetProductCard applies FilterByPodShort, GetOperatorSessionNode, GetLastOperator and
 * FilterBy in that order, each taking the previous result. It then keeps product nodes with an
 * operation type in the given list and reduces them with T. With no overrides, the default hooks
 * leave the map as it is or move to the next node, so every session in every pod counts.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public abstract class ProductCertificate<T> where T : Reducer<Item>
    {
        private Item GetValue(IProductMap mapper, params OperationType[] operationTypes)
        {
            // Uses WhereIdIn with the same two codes that ProductCard excludes, so card and
            // certificate totals cover disjoint product sets.
            return mapper.WhereIdIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
                            .OperationType()
                                .WhereTypeNameIn(operationTypes)
                            .ProductMix()
                            .Reduce<T>()
                        .Value;
        }
        public virtual IProductMixPosMap FilterByPodShort(IProductMixPosMap mapper)
        {
            return mapper;
        }

        public virtual IOperatorSessionMap GetOperatorSessionNode(IProductMixPosMap mapper)
        {
            return mapper.OperatorSession();
        }

        public virtual IOperatorSessionMap GetLastOperator(IOperatorSessionMap mapper)
        {
            return mapper;
        }

        public virtual IProductMap FilterBy(IOperatorSessionMap mapper)
        {
            return mapper.Product();
        }

        public Item GetProductCard(IProductMixPosMap mapper, params OperationType[] operationTypes)
        {
            var filteredBy = FilterByPodShort(mapper);

            var operatorSessionNode = GetOperatorSessionNode(filteredBy);
            var lastOperator = GetLastOperator(operatorSessionNode);

            var product = FilterBy(lastOperator);

            return GetValue(product, operationTypes);
        }
    }
}
