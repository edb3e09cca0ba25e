/*
 * Totals one operation's quantity and amount across the mapped product-mix elements, letting the
 * supplied OperationType decide how each element's quantity and amount are read.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix;
    using ZaldeVio.Framework;

    public class ProductMixReduce : Reducer<Item>
    {
        private readonly OperationType _operationType;

        public ProductMixReduce(IMapper mapper, OperationType operationType)
        {
            this._operationType = operationType;

            // The operation type is stored before Reduce(mapper) runs because the per-element
            // calculation below depends on it.
            this.Reduce(mapper);
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Starts from new Item() and adds field by field, so elements (2, 5.00) and (3, 7.50)
            // give (5, 12.50), and no elements return the seed.
            return elements
                .Select(
                    productMixElement =>
                        {
                            int quantity = this._operationType.CalculateQuantity(productMixElement);
                            decimal amount = this._operationType.CalculateAmount(productMixElement);

                            return new Item(quantity, amount);
                        })
                .Aggregate(
                    new Item(),
                    (accumulated, current) =>
                        {
                            int accumulatedQuantity = accumulated.Quantity + current.Quantity;
                            decimal accumulatedAmount = accumulated.Amount + current.Amount;

                            return new Item(accumulatedQuantity, accumulatedAmount);
                        });
        }
    }
}
