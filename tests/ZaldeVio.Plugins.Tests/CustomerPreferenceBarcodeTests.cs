using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Contracts.CustomerPreferenceBarcode;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Plugins.Tests
{
    // The order key fills the 24-byte unique id with the store id. Store 123, POS0002, order 42 at 2024-01-08 12:30, gross 12.50:
    // compact data 00123 02 42 010824 1230, Luhn digit 1, 001250.
    public class CustomerPreferenceBarcodeTests
    {
        private const string Url = "http://qr/123/2/0012302420108241230" + "1" + "001250?&orderContent=";

        private static SaleItem Item(int code, int quantity, int level = 0, params SaleItem[] children) =>
            new SaleItem { ProductCode = code, Quantity = quantity, Level = level, Children = children.ToList() };

        private static PluginKernel Start()
        {
            var kernel = new PluginKernel("OrdersDb", "ProductsDb", "CustomerPreferenceBarcode")
                .Configure("CustomerPreferenceBarcodeConfig", "BaseUrl", "http://qr/[storeID]/[KS]/[compactData]?")
                .Configure("CustomerPreferenceBarcodeConfig", "StoreId", "123")
                .Configure("CustomerPreferenceBarcodeConfig", "IncludeOrderContent", "true").Start();
            // The plugins start after Start returns; OrdersDb may fail once and be started again a few seconds later.
            for (var i = 0; i < 150 && Regex.Matches(kernel.Log, @"Plugin ZaldeVio\.Plugin\.\w+\.dll started!").Count < 3; i++) Thread.Sleep(200);
            kernel.Channel<IOrdersDb>().StoreSale(new Sale
            {
                OrderKey = "POS0002:000000042", TenderPos = "POS0002", CreatedAt = new DateTime(2024, 1, 8, 12, 30, 0), GrossAmount = 12.50m,
                Customer = new Customer { Id = 7 },
                SaleItems = new[] { Item(1000, 1, 0, Item(100, 1, 1)), Item(1000, 1, 0, Item(100, 1, 1)), Item(4242, -1), Item(300, 0) }.ToList()
            });
            return kernel;
        }

        [Fact]
        public void A_stored_sale_goes_into_a_qr_code_and_comes_back_as_sale_json()
        {
            using (var kernel = Start())
            {
                var barcode = kernel.Channel<ICustomerPreferenceBarcode>();
                var qrCode = barcode.GetQrCodeByOrderKey("POS0002:000000042", 42);
                Assert.StartsWith(Url, qrCode);

                var sale = JObject.Parse(barcode.ConvertQrCodeToSaleJson(qrCode));
                Assert.Equal("POS0002:000000042", (string)sale["OrderKey"]);
                Assert.Equal(7, (int)sale["Customer"]["Id"]);
                // The two equal meals are one line of 2; the item of quantity and level 0 is left out; names come from ProductsDb.
                Assert.Equal(new[] { "1000 2 MEAL [100 1 SANDWICH]", "4242 -1 Prod:4242 []" }, sale["SaleItems"].Select(i =>
                    $"{i["ProductCode"]} {i["Quantity"]} {i["LongName"]} [{string.Join(",", i["Children"].Select(c => $"{c["ProductCode"]} {c["Quantity"]} {c["LongName"]}"))}]"));
            }
        }

        [Fact]
        public void A_view_naming_a_stored_order_gives_its_qr_code_and_a_view_without_order_key_is_refused()
        {
            using (var kernel = Start())
            {
                var barcode = kernel.Channel<ICustomerPreferenceBarcode>();
                Assert.StartsWith(Url, barcode.GetQrCodeByView("<View orderKey=\"POS0002:000000042\" orderId=\"42\"/>"));
                Assert.ThrowsAny<Exception>(() => barcode.GetQrCodeByView("<View orderId=\"42\"/>"));
            }
        }

        [Fact]
        public void An_unknown_order_key_gives_no_qr_code_and_foreign_order_content_is_refused()
        {
            using (var kernel = Start())
            {
                var barcode = kernel.Channel<ICustomerPreferenceBarcode>();
                Assert.Equal("", barcode.GetQrCodeByOrderKey("POS0002:000000043", 43));
                Assert.ThrowsAny<Exception>(() => barcode.ConvertQrCodeToSaleJson("http://qr/?orderContent=" + Convert.ToBase64String(new byte[32])));
            }
        }
    }
}
