/*
 * Builds a customer-preference QR code URL for a sale and turns such a URL back into sale JSON.
 * GetQrCodeByOrderKey and GetQrCodeByView first find a Sale, from the orders database or, for a
 * view, from the view XML as a fallback. Both then call GetQrCode, which fills the placeholders in
 * the configured base URL and can append the sale as a binary record that is gzip-compressed,
 * encrypted and Base64-encoded. ConvertQrCodeToSaleJson undoes those steps in reverse order,
 * rebuilds the Sale, fills in product names and merges duplicate lines before serializing it. The
 * public methods log failures at debug level and rethrow them.
 */
using ZaldeVio.Contracts.CustomerPreferenceBarcode;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.Np6ViewAdapter;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Configuration;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Data;
using ZaldeVio.Plugin.CustomerPreferenceBarcode.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode
{
    public class CustomerPreferenceBarcodePlugin : CustomerPreferenceBarcodeBase
    {
        /// <summary>
        /// GetQrCode writes this query parameter and GetOrderContentFromUrl searches for it,
        /// ignoring case, so both sides depend on this one name.
        /// </summary>
        private const string OrderContentFieldToken = "orderContent";

        [Import]
        internal ILogger Logger;

        [Import]
        internal IOrdersDb OrdersDb { get; set; }

        [Import]
        internal IProductsDb ProductsDb { get; set; }

        [Import]
        internal INp6ViewAdapter Np6ViewAdapter;

        public Config Config = new Config();

        public CustomerPreferenceBarcodePlugin()
        {
            // Keeps Logger non-null until the container assigns the imported logger.
            Logger = EmptyLogger.Instance;
        }

        /// <summary>
        /// Returns an empty string when the orders database has no sale for the key. A blank key
        /// throws ArgumentNullException before the try block. Other failures are logged with the
        /// key and rethrown.
        /// </summary>
        public override string GetQrCodeByOrderKey(string orderKey, int orderId)
        {
            if (string.IsNullOrWhiteSpace(orderKey)) throw new ArgumentNullException("orderKey");
            try
            {
                var sale = OrdersDb.QuerySaleByOrderKey(orderKey);

                if (sale == null)
                {
                    Logger.WriteDebug("No sale on OrdersDb for orderKey " + orderKey);

                    return "";
                }
                return GetQrCode(orderId, sale);
            }
            catch (Exception e)
            {
                Logger.WriteDebug("GetQrCodeByOrderKey - An error occurred while generating QR code from Sale for orderKey " + orderKey, e);
                throw;
            }
        }

        /// <summary>
        /// Always returns the filled-in base URL. The orderContent parameter is appended only when
        /// IncludeOrderContent is set.
        /// </summary>
        private string GetQrCode(int orderId, Sale sale)
        {
            var qrCodeUrl = SetUrlFields(Config.BaseUrl.Value, sale, orderId, Config.StoreId.Value);

            if (!Config.IncludeOrderContent.Value)
            {
                return qrCodeUrl;
            }

            // Get sale in binary form
            var binarySale = sale.ToBinarySale(Config.StoreId.Value, Config.CountryId.Value, Config.Language.Value);

            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms))
                {
                    binarySale.WriteToBinaryBuffer(bw);
                }
                // Disposing the BinaryWriter flushes its bytes into the stream first, and
                // MemoryStream.ToArray still works after the writer has closed the stream.
                bytes = ms.ToArray();
            }
            // Compression runs before encryption. ConvertQrCodeToSaleJson must therefore decrypt
            // first and decompress second.
            var orderContentBase64 =
                Convert.ToBase64String(bytes.Compress().Encrypt());

            // Append orderContent to url
            qrCodeUrl += string.Format("&{0}={1}", OrderContentFieldToken, orderContentBase64);

            return qrCodeUrl;
        }

        /// <summary>
        /// Reverses GetQrCode. It expects the URL to carry the orderContent parameter written when
        /// IncludeOrderContent was on.
        /// </summary>
        public override string ConvertQrCodeToSaleJson(string qrCode)
        {
            if (string.IsNullOrWhiteSpace(qrCode)) throw new ArgumentNullException("qrCode");

            try
            {
                // Takes everything after the first "orderContent=" up to the end of the string, so
                // the parameter must come last, which is where GetQrCode puts it.
                string orderContent = GetOrderContentFromUrl(qrCode);

                // Create binary sale from the orderContent
                BinarySale binarySale;
                byte[] data = Convert.FromBase64String(orderContent);
                // Decrypt comes before Decompress, the opposite of the encoding order in
                // GetQrCode.
                data = data.Decrypt();
                data = data.Decompress();

                using (var stream = new MemoryStream(data))
                {
                    using (var reader = new BinaryReader(stream))
                    {
                        binarySale = new BinarySale();
                        binarySale.ReadFromBinaryBuffer(reader, Logger);
                    }
                }
                var sale = binarySale.ToSale();

                // ToList copies only the list, not the items, so the names set on the items stay
                // on the sale. Names are set before merging, so the surviving item of each group
                // already has its name.
                SetItemsLongName(sale.SaleItems.ToList());

                ConsolidateSaleQuantity(sale);

                // The JSON also holds the quantities merged by ConsolidateSaleQuantity.
                return JsonConvert.SerializeObject(sale);
            }
            catch (Exception exception)
            {
                Logger.WriteDebug(string.Format("ConvertQrCodeToSaleJson - An error occurred while converting QR code to a Sale in JSON format. Error message: {0}.", exception.Message), exception);
                throw;
            }
        }

        /// <summary>
        /// The view must be XML whose root has non-blank orderKey and orderId attributes;
        /// GetAttribute throws otherwise. The sale comes from the orders database if it is there,
        /// or else from parsing the view itself. An empty string is returned only when both sources
        /// fail.
        /// </summary>
        public override string GetQrCodeByView(string view)
        {
            if (string.IsNullOrWhiteSpace(view)) throw new ArgumentNullException("view");
            try
            {
                XElement xmlView = XElement.Parse(view);

                string orderKey = GetAttribute(xmlView, "orderKey");

                var sale = OrdersDb.QuerySaleByOrderKey(orderKey);
                if (sale == null)
                {
                    Logger.WriteDebug(string.Format("No sale on OrdersDb for orderKey {0}. Trying view", orderKey));

                    sale = Np6ViewAdapter.ParseFromXml(xmlView);
                    if (sale == null)
                    {
                        Logger.WriteDebug("Error parsing view: " + view);

                        return "";
                    }
                }
                int orderId;
                // The attribute must exist and not be blank. A value that is not numeric still
                // leaves orderId at 0, because the TryParse result is ignored.
                int.TryParse(GetAttribute(xmlView, "orderId"), out orderId);

                return GetQrCode(orderId, sale);
            }
            catch (Exception exception)
            {
                Logger.WriteDebug("Error occurred processing view: " + view, exception);
                throw;
            }
        }

        /// <summary>
        /// A missing attribute and a blank attribute each raise a plain Exception that includes the
        /// whole view. The caller's catch then logs it a second time and rethrows it.
        /// </summary>
        private string GetAttribute(XElement xmlView, string key)
        {
            if (!xmlView.HasAttribute(key))
            {
                string error = string.Format("No {0} inside view: ", key) + xmlView;
                Logger.WriteDebug(error);
                throw new Exception(error);
            }

            string attribute = xmlView.GetAttribute(key);

            if (!string.IsNullOrWhiteSpace(attribute)) return attribute;

            string error2 = string.Format("Empty {0} inside view: ", key) + xmlView;
            Logger.WriteDebug(error2);
            throw new Exception(error2);
        }

        /// <summary>
        /// Groups items by GetSaleItemKey, keeps the first item of each group and gives it the
        /// group's total quantity. Other fields of the later duplicates are dropped. GroupBy keeps
        /// the order of first appearance, so items 100×1, 200×2, 100×3 become 100×4 and 200×2.
        /// </summary>
        private static void ConsolidateSaleQuantity(Sale sale)
        {
            var saleItemGroups = sale.SaleItems.GroupBy(GetSaleItemKey).Select(sl => new
            {
                SaleItem = sl.First(),
                Qty = sl.Sum(s => s.Quantity)
            }).ToList();

            saleItemGroups.ForEach(g =>
            {
                g.SaleItem.Quantity = g.Qty;
            });

            sale.SaleItems = saleItemGroups.Select(g => g.SaleItem).ToList();
        }

        private static string GetSaleItemKey(SaleItem saleItem)
        {
            // The key is the item's code followed by its direct children's codes in sorted order.
            // Code 12 with children 5 and 3 gives "1235", so the order of the children does not
            // affect grouping.
            return string.Format("{0}{1}", saleItem.ProductCode, string.Join("", saleItem.Children.OrderBy(c => c.ProductCode).Select(c => c.ProductCode)));
        }

        /// <summary>
        /// Works depth-first, naming the children before their parent. It does one ProductsDb
        /// lookup per item at every level. When no product is found, the name falls back to "Prod:"
        /// plus the code.
        /// </summary>
        private void SetItemsLongName(List<SaleItem> saleItems)
        {
            saleItems.ForEach(i =>
            {
                if (i.Children != null && i.Children.Any())
                {
                    SetItemsLongName(i.Children.ToList());
                }

                var product = ProductsDb.LoadProductByCode(i.ProductCode);

                if (product != null)
                {
                    i.LongName = product.DtName;
                }
                else
                {
                    i.LongName = "Prod:{0}".Fmt(i.ProductCode);
                }
            });
        }

        private static string SetUrlFields(string baseUrl, Sale sale, int orderId, int storeId)
        {
            // ReplaceDelegate computes a value only if its placeholder is in the URL, so
            // GetCompactData runs only when the base URL contains [compactData].
            return baseUrl
            .ReplaceDelegate("[storeID]", () => storeId.ToString())
            .ReplaceDelegate("[KS]", () => GetPosNumber(sale.TenderPos))
            .ReplaceDelegate("[OrderDate]", () => sale.CreatedAt.ToString("MMddyyyy"))
            .ReplaceDelegate("[OrderTime]", () => sale.CreatedAt.ToString("HHmm"))
            .ReplaceDelegate("[OrderNumber]", () => orderId.ToString())
            .ReplaceDelegate("[TotalAmount]", () => sale.GrossAmount.ToString("F2"))
            .ReplaceDelegate("[compactData]", () => GetCompactData(sale, orderId, storeId));
        }

        /// <summary>
        /// Returns 5 digits of store id, 2 of POS number, 2 of order number, 6 of date (MMddyy) and
        /// 4 of time (HHmm): 19 digits. A Luhn check digit follows, then the gross amount in cents.
        /// Store 123, POS "POS02" and order 1234 begin "001230234" (order 1234 keeps only its last
        /// two digits, 34). An amount of 12.5 ends "001250".
        /// </summary>
        private static string GetCompactData(Sale sale, int orderId, int storeId)
        {
            int posNumber;
            // A POS string that does not parse leaves posNumber at 0, which is written as "00".
            int.TryParse(GetPosNumber(sale.TenderPos), out posNumber);
            var orderNumber = orderId % 100;
            var storeNumberAndOrderDateAndOrderTimeData = string.Format("{0:00000}{1:00}{2:00}{3:MMddyy}{4:HHmm}", storeId, posNumber, orderNumber, sale.CreatedAt, sale.CreatedAt);
            var checkDigit = GetLuhnCheckDigit(storeNumberAndOrderDateAndOrderTimeData);
            var storeNumberAndOrderDateAndOrderTimeDataWithCheckDigit = storeNumberAndOrderDateAndOrderTimeData + checkDigit;
            // The invariant culture guarantees a '.' to strip. Amounts of 10000 or more give more
            // than six digits here.
            var totalPriceData = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0000.00}", sale.GrossAmount).Replace(".", "");
            return storeNumberAndOrderDateAndOrderTimeDataWithCheckDigit + totalPriceData;
        }

        /// <summary>
        /// Starts at the rightmost digit and doubles it, then every second digit after it, because
        /// the check digit will be appended to the right. For "12": 2 doubles to 4, 1 stays 1, the
        /// sum is 5 and the check digit is 5, so "125" passes a Luhn test.
        /// </summary>
        private static string GetLuhnCheckDigit(string number)
        {
            int sum = 0;
            bool alternate = true;

            char[] digits = number.ToCharArray();

            for (int i = digits.Length - 1; i >= 0; i--)
            {
                int digit = digits[i] - '0';

                if (alternate)
                {
                    digit *= 2;
                    if (digit > 9) digit -= 9;
                }

                sum += digit;
                alternate = !alternate;
            }

            // A sum that is a multiple of 10 gives a difference of 10, which must map to the digit
            // "0".
            var difference = (10 - sum % 10);
            return difference != 10 ? difference.ToString() : "0";
        }

        /// <summary>
        /// Matching ignores case. An empty string is returned when the token is absent.
        /// </summary>
        private static string GetOrderContentFromUrl(string url)
        {
            string orderContentFromUrl = "";

            string regex = string.Format("{0}=", OrderContentFieldToken);

            var idx = url.IndexOf(regex, StringComparison.InvariantCultureIgnoreCase);
            if (!string.IsNullOrWhiteSpace(url) && idx != -1)
            {
                orderContentFromUrl = url.Substring(idx + regex.Length);
            }
            return orderContentFromUrl;
        }

        private static string GetPosNumber(string pos)
        {
            // Removes every "POS" and then the leading zeros, so "POS007" becomes "7".
            pos = pos.Replace("POS", string.Empty);
            while (pos.StartsWith("0"))
            {
                pos = pos.Remove(0, 1);
            }
            return pos;
        }

        #region Logic

        /// <summary>
        /// The framework reads this table to resolve the ids passed to Logger.Write, such as
        /// Logs.Started.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.Table; } }

        /// <summary>
        /// This method is called after the sales engine starts, before any actual call.
        /// This method is called for each plugin of this type, for this reason it is important that 
        /// it never fails as it will severely disturbe operation of ZaldeVio.
        /// </summary>
        public override void OnStart()
        {
            // Only logs the assembly name, so OnStart has no other work that could fail.
            string assemblyName = GetType().Assembly.GetName().Name;
            Logger.Write(Logs.Started, assemblyName);
        }

        #endregion
    }
}
