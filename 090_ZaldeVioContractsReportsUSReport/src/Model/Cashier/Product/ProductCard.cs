/*
 * Turns a product-mix position map into one reduced Item covering every product except the two
 * gift-certificate codes, through a fixed pipeline. GetProductCard calls four virtual hooks in a
 * set order, each taking the previous result: pod filter, operator-session node, last-operator
 * choice, then session filter. It then keeps product nodes whose operation type is in the given
 * list and reduces them with reducer type T. Subclasses override only the hooks they need; the
 * defaults pass the map through unchanged or step to the next node.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Product
{
    public abstract class ProductCard<T> where T : Reducer<Item>
    {
        private Item GetValue(IProductMap mapper, params OperationType[] operationTypes)
        {
            // The gift-certificate codes are excluded here, the mirror of ProductCertificate's
            // WhereIdIn, so the two classes split products without overlap.
            return mapper.WhereIdNotIn(GiftCertificateProductCodes.GIFT_CERT_1_CODE, GiftCertificateProductCodes.GIFT_CERT_5_CODE)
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
