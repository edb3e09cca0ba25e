/*
 * Rebuilds a Sale from a decoded BinarySale, the reverse of SaleExtensions. Item lines and their
 * nested children are converted recursively. Amounts and the creation time are not copied back;
 * only the order key, the customer and the items are.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Data;
using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions
{
    public static class BinarySaleExtensions
    {
        public static Sale ToSale(this BinarySale binarySale)
        {
            // A CustomerId of 0 means the sale has no customer, so Customer stays null.
            Sale sale = new Sale
            {
                OrderKey = GetOrderKeyFromUniqueId(binarySale.UniqueId),
                SaleItems = new List<SaleItem>(),
                Customer = binarySale.CustomerId == 0 ? null : new Customer
                {
                    Id = (int)binarySale.CustomerId,
                }
            };

            foreach (BinaryItem item in binarySale.Items)
            {
                sale.SaleItems.Add(item.ToSaleItem());
            }

            return sale;
        }

        public static SaleItem ToSaleItem(this BinaryItem binaryItem)
        {
            SaleItem saleItem = new SaleItem
            {
                ProductCode = Convert.ToInt32(binaryItem.ProductCode),
                Quantity = binaryItem.Quantity < 64 ? Convert.ToInt32(binaryItem.Quantity) : Convert.ToInt32(binaryItem.Quantity) - 128,
                GrilledQuantity = binaryItem.GrilledQuantity < 64 ? Convert.ToInt32(binaryItem.GrilledQuantity) : Convert.ToInt32(binaryItem.GrilledQuantity) - 128,
                Level = Convert.ToInt32(binaryItem.Level),
                Action = (ProductAction)Enum.Parse(typeof(ProductAction), binaryItem.ProductAction.ToString()),
                SpecialModifiers = Convert.ToInt32(binaryItem.SpecialModifiers),
                IsGrillLine = Convert.ToBoolean(binaryItem.IsGrillLine),
                Children = new List<SaleItem>(),
            };

            foreach (var child in binaryItem.Children)
            {
                saleItem.Children.Add(child.ToSaleItem());
            }

            return saleItem;
        }

        /// <summary>
        /// Drops the 8-digit store-id prefix that ToBinarySale adds, then puts back the ':' at
        /// index 7 that was removed. "00000123" + "1234567890" becomes "1234567:890".
        /// </summary>
        private static string GetOrderKeyFromUniqueId(string uniqueId)
        {
            // Remove storeId from the first 8 digits
            return uniqueId.Substring(8).Insert(7, ":");
        }
    }
}
