/*
 * Converts a Sale into the BinarySale written into the QR code. Amounts are stored as hundredths,
 * the creation time as Unix seconds, and the unique id as the zero-padded store id followed by the
 * order key without colons. BinarySaleExtensions reverses the item and order-key parts.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Data;
using System;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions
{
    public static class SaleExtensions
    {
        public static BinaryItem ToBinaryItem(this SaleItem item)
        {
            // Plain int-to-uint casts, which are unchecked by default, so a quantity of −1 becomes
            // 4294967295. The booleans become 0 or 1.
            BinaryItem itemBin = new BinaryItem
            {
                ProductCode = (uint)item.ProductCode,
                Quantity = (uint)item.Quantity,
                GrilledQuantity = (uint)item.GrilledQuantity,
                Level = (uint)item.Level,
                ProductAction = (uint)(int)item.Action,
                SpecialModifiers = (uint)item.SpecialModifiers,
                IsGrillLine = (uint)(item.IsGrillLine ? 1 : 0),
            };

            foreach (var child in item.Children)
            {
                itemBin.Children.Add(child.ToBinaryItem());
            }

            return itemBin;
        }

        public static BinarySale ToBinarySale(this Sale sale, int storeId, string countryId, string languageId)
        {
            BinarySale binSale = new BinarySale
            {
                CreationDate = ConvertDateTimeToUnixTime(sale.CreatedAt),
                TotalPrice = ConvertDecimalToUInt32(sale.TotalAmount),
                TotalTax = ConvertDecimalToUInt32(sale.TaxTotalAmount),
                CountryId = countryId,
                LanguageId = languageId,
                UniqueId = storeId.ToString().PadLeft(8, '0') + sale.OrderKey.Replace(":", ""),
            };

            // CustomerId stays at its default when there is no customer. ToSale reads 0 as no
            // customer.
            if (sale.Customer != null) binSale.CustomerId = Convert.ToUInt64(sale.Customer.Id);

            foreach (SaleItem item in sale.SaleItems)
            {
                // Items whose level and quantity are both 0 are left out
                if (item.Level != 0 || item.Quantity != 0)
                {
                    binSale.Items.Add(item.ToBinaryItem());
                }
            }

            return binSale;
        }

        public static uint ConvertDateTimeToUnixTime(DateTime datetime)
        {
            // Seconds since 1970-01-01 UTC, rounded by Convert.ToUInt32. Times before 1970 or past
            // the uint range throw OverflowException.
            return Convert.ToUInt32((datetime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
        }

        public static uint ConvertDecimalToUInt32(decimal value)
        {
            // 12.34 becomes 1234. Fractions of a cent are rounded to the nearest value, with ties
            // going to the even value, and negative amounts throw OverflowException.
            return Convert.ToUInt32(value * 100);
        }
    }
}
