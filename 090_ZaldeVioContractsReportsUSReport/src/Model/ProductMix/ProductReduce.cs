/*
 * Turns product elements into Product rows for the product mix. For each element, the matching
 * ProductInfo is found by id and one operation-type map is built over the element. Each operation
 * type, such as sale, refund or discount, is then reduced through ProductMixReduce to an Item, and
 * the Items go into a Product. ProductReduce also passes a total sale amount along, while
 * ProductUptReduce filters by price and, when a sale time is given, by sale time. Both
 * constructors must store their fields before calling Reduce(mapper), because the element
 * projection reads them.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix {
    using Mapping;
    using Mapping.ProductMix;
    using Mapping.ProductMix.Filters;
    using ZaldeVio.Framework;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Linq;

    public class ProductReduce : Reducer<IEnumerable<Product>> {
        /// <summary>
        /// These fields are protected so that the derived constructor can fill them;
        /// _totalAmountSale stays zero in ProductUptReduce.
        /// </summary>
        protected ReadOnlyCollection<ProductInfo> _productsInfo;
        protected Decimal _totalAmountSale;

        /// <summary>
        /// ProductUptReduce uses this constructor implicitly, because its own constructor sets the
        /// fields itself.
        /// </summary>
        public ProductReduce() {
        }

        public ProductReduce(IProductMap mapper, ReadOnlyCollection<ProductInfo> productsInfo, Decimal totalAmountSale) {
            _productsInfo = productsInfo;
            _totalAmountSale = totalAmountSale;

            // This call runs last because the Reduce override reads both fields.
            Reduce(mapper);
        }

        protected override IEnumerable<Product> Reduce(IEnumerable<XElement> elements) {
            return elements.Select(productElement => {
                Int32 productId = productElement.GetAttribute("id", 0);
                // First throws InvalidOperationException when no ProductInfo has this id,
                // including id 0 for an element without an id attribute.
                ProductInfo productInformation = _productsInfo.First(c => c.Id == productId);
                // All seven lookups below share this one map over the same product element.
                IOperationTypeMap mapper = new ProductNodeMapper(productElement).OperationType();
                Item sold = this.CreateProductMix(mapper, OperationTypes.SALE);
                Item refund = CreateProductMix(mapper, OperationTypes.REFUND);
                Item promotion = CreateProductMix(mapper, OperationTypes.DISCOUNT);
                Item manager = CreateProductMix(mapper, OperationTypes.MANAGER);
                Item crew = CreateProductMix(mapper, OperationTypes.CREW);
                Item used = CreateProductMix(mapper, OperationTypes.PROMO);
                Item waste = CreateProductMix(mapper, OperationTypes.WASTE);

                return new Product(
                    productInformation,
                    sold,
                    refund,
                    promotion,
                    manager,
                    crew,
                    used,
                    waste,
                    _totalAmountSale);
            });
        }

        /// <summary>
        /// Narrows the map to one operation type, wraps it as a product-mix source, and lets
        /// ProductMixReduce, given that type, produce the Item.
        /// </summary>
        protected virtual Item CreateProductMix(IOperationTypeMap operationTypeMap, OperationType operationType) =>
            ((ProductMixSourceExtension.ProductMix(
                operationTypeMap.WhereTypeNameIn(operationType)))
                .Reduce<ProductMixReduce>(operationType))
                .Value;
    }

    public class ProductUptReduce : ProductReduce {
        private TimeSpan _saleTime;

        public ProductUptReduce(IProductMap mapper, ReadOnlyCollection<ProductInfo> productsInfo, TimeSpan saleTime) {
            _productsInfo = productsInfo;
            _saleTime = saleTime;

            Reduce(mapper);
        }

        protected override IEnumerable<Product> Reduce(IEnumerable<XElement> elements) {
            return elements.Select(productElement => {
                // This is the same id lookup as in the base class, so an unmatched id throws here
                // too.
                ProductInfo productInformation = _productsInfo.First(c => c.Id == productElement.GetAttribute("id", 0));
                IOperationTypeMap mapper = new ProductNodeMapper(productElement).OperationType();

                IEnumerable<XElement> operationTypeOptions = mapper.WhereTypeNameIn(
                    UptOperationTypes.SALE,
                    UptOperationTypes.DISCOUNT)
                    .GetElements();

                operationTypeOptions.Count();

                // These five types use the sale-time overload, while PROMO and WASTE below go
                // through the inherited, unfiltered one.
                Item sold = CreateProductMix(mapper, _saleTime, UptOperationTypes.SALE);
                Item promotion = CreateProductMix(mapper, _saleTime, UptOperationTypes.DISCOUNT);
                Item manager = CreateProductMix(mapper, _saleTime, UptOperationTypes.MANAGER);
                Item crew = CreateProductMix(mapper, _saleTime, UptOperationTypes.CREW);
                Item refund = CreateProductMix(mapper, _saleTime, UptOperationTypes.REFUND);

                Item used = CreateProductMix(mapper, UptOperationTypes.PROMO);
                Item waste = CreateProductMix(mapper, UptOperationTypes.WASTE);
                CreateProductMix(mapper, UptOperationTypes.REFUND);

                return new Product(
                    productInformation,
                    sold,
                    refund,
                    promotion,
                    manager,
                    crew,
                    used,
                    waste,
                    1,
                    default(Item?));
            });
        }

        /// <summary>
        /// Both branches filter by type and price. A nonzero saleTime also applies
        /// FilterBySaleTime, while TimeSpan.Zero means no time filter.
        /// </summary>
        protected Item CreateProductMix(IOperationTypeMap operationTypeMap, TimeSpan saleTime, OperationType operationType) =>
            saleTime == TimeSpan.Zero
                ? ((ProductMixSourceExtension.ProductMix(operationTypeMap.WhereTypeNameIn(operationType).Price())).Reduce<ProductMixReduce>(operationType))
                    .Value
                : ((ProductMixSourceExtension.ProductMix(operationTypeMap.WhereTypeNameIn(operationType).Price().FilterBySaleTime(saleTime))).Reduce<ProductMixReduce>(operationType))
                    .Value;
    }
}
