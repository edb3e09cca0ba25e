/*
 * Converts a point-of-sale Sale into an IdentifiedSale and is exported through MEF as
 * IConvertSale, with its database and multichannel services supplied by import. ToIdentifiedSale
 * copies totals, customer, promotion, tender and discount data field by field. It hands item
 * conversion to a ToIdentifiedSaleItems extension, which receives the products database and the
 * detailed-items flag. It reads the store id from the multichannel service, so the imports must be
 * satisfied before the first conversion.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.IdentifiedSaleContract;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using Discount = ZaldeVio.Contracts.IdentifiedSaleContract.IdentifiedSaleDiscount;

#endregion

namespace ZaldeVio.Plugin.IdentifiedSalesUploader
{
    [Export(typeof(IConvertSale))]
    public class ConvertSale : IConvertSale
    {
        [Import]
        internal IProductsDb ProductsDb;

        [Import]
        internal IMultichannel Multichannel { get; set; }
        [Import]
        internal IOrdersDb OrdersDb { get; set; }


        /// <summary>
        /// Enum fields are sent as their ToString names, but PodType goes through PodTypeEnum, so
        /// an unlisted pod type makes this method throw ArgumentException. LoyaltyCardId and
        /// LoyaltyCardType fall back to an empty string and -1 when no value is available.
        /// </summary>
        public IdentifiedSale ToIdentifiedSale(Sale sale, bool enableDetailedSaleItems)
        {
            // A single Offers object feeds two fields. Its Id goes to RewardId when Reward is true
            // and to OfferId otherwise, and the other field gets 0. With no offer, both are 0. For
            // example, Offers { Id = 7, Reward = true } gives RewardId 7 and OfferId 0.
            return new IdentifiedSale
            {
                OrderKey = sale.OrderKey,
                TotalAmount = sale.TotalAmount,
                GrossAmount = sale.GrossAmount,
                CustomerId = sale.Customer.Id,
                OfferId = sale.Offers != null && !sale.Offers.Reward ? sale.Offers.Id : 0,
                IdentifiedSaleItems =
                    sale.SaleItems.ToIdentifiedSaleItems(sale.Type, ProductsDb, enableDetailedSaleItems),
                PromotionIds = sale.Promotions.Select(p => p.Id).ToList(),
                TenderTypes = sale.TenderItems.Select(t => new TenderType
                {
                    TenderId = t.TenderId,
                    Amount = t.Amount

                }).ToList(),
                BeforeDiscountTotalAmount = sale.BeforeDiscountTotalAmount,
                TaxTotalAmount = sale.TaxTotalAmount,
                BeforeDiscountTaxTotalAmount = sale.BeforeDiscountTaxTotalAmount,
                Type = sale.Type.ToString(),
                CreatedAt = sale.CreatedAt,
                OrderTakerPlatform = sale.OrderTakerPlatform.ToString(),
                DayPart = sale.DayPart,
                TransactionKind = sale.TransactionKind.ToString(),
                HasExclusivePromotion = sale.Promotions.Any(c => c.Exclusive),
                PodType = PodTypeEnum(sale.PodType),
                StoreId = Multichannel.GetStoreId(),
                RewardId = sale.Offers != null && sale.Offers.Reward ? sale.Offers.Id : 0,
                LoyaltyCardId = sale.Customer?.LoyaltyCardId ?? string.Empty,
                LoyaltyCardType = sale.Customer?.LoyaltyCardType ?? -1,
                Discounts = sale.Discounts.Select(d => new Discount
                {
                    DiscountId = d.DiscountId,
                    DiscountType = d.DiscountType,
                    DiscountAmount = d.DiscountAmount
                }).ToList() ?? new List<Discount>()
            };
        }

        /// <summary>
        /// Maps each listed PodType member to a string equal to its member name. Any other value,
        /// including an undefined number cast to PodType, throws ArgumentException.
        /// </summary>
        private static String PodTypeEnum(PodType number)
        {

            switch (number)
            {
                case PodType.FRONT_COUNTER:
                    return "FRONT_COUNTER";
                case PodType.DRIVE_THROUGH:
                    return "DRIVE_THROUGH";
                case PodType.WALK_THRU:
                    return "WALK_THRU";
                case PodType.DELIVERY:
                    return "DELIVERY";
                case PodType.COLDKIOSK:
                    return "COLDKIOSK";
                case PodType.GALVEREL:
                    return "GALVEREL";
                case PodType.OBVIRIO:
                    return "OBVIRIO";
                case PodType.COLDKIOSK_DRINK:
                    return "COLDKIOSK_DRINK";
                case PodType.CSO:
                    return "CSO";
                case PodType.HOT:
                    return "HOT";
                case PodType.TSS:
                    return "TSS";
                case PodType.PICKUP:
                    return "PICKUP";
                default:
                    throw new ArgumentException("Invalid POD Type");
            }

        }
    }
}
