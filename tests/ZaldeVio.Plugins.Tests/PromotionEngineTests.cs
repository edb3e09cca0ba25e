using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;

namespace ZaldeVio.Plugins.Tests
{
    // 161 PromotionEngine runs 182's engine on the promotions 162 PromotionTool reads from the data folder.
    public class PromotionEngineTests
    {
        private const string Promotions = @"<PromotionDb>
  <PromotionData priority=""1""><Promotion id=""2001"" redemptionMode=""OnTotal""><name>Ten off</name>
    <Conditions><SaleAmount minimum=""5"" /></Conditions><Actions><SetSaleDiscount discount=""10%"" /></Actions></Promotion></PromotionData>
  <PromotionData priority=""2""><Promotion id=""2002"" redemptionMode=""OnTotal""><name>Big spender</name>
    <Conditions><SaleAmount minimum=""1000"" /></Conditions><Actions><SetSaleDiscount discount=""50%"" /></Actions></Promotion></PromotionData>
</PromotionDb>";

        [Fact]
        public void On_total_promotions_of_a_sale_are_applied_or_rejected_with_their_cause()
        {
            var kernel = new PluginKernel("PromotionEngine", "PromotionTool", "OrdersDb", "ProductOutage", "ProductsDb");
            File.WriteAllText(Path.Combine(kernel.DataFolder, "restaurant-promotion-db.xml"), Promotions);
            using (kernel.Start())
            {
                var sale = new Sale { Amount = 20, NetTotalAmount = 20, BeforeDiscountNetTotalAmount = 20, Type = "EAT_IN" };
                sale.SaleItems.Add(new SaleItem { Seq = 1, Qty = 2, Code = 100, UnitPrice = 10, NetUnitPrice = 10, TotalPrice = 20, Name = "Burger" });
                var request = new PromotionRequest { State = new State { StoreId = 1234, LanguageCode = "en-US", Sale = sale } };

                // The engine starts before the tool's service is up: the tool's next db change reloads its caches.
                PromotionResponse response = null;
                for (int i = 0; i < 60 && (response == null || !response.AppliedPromotions.Any()); i++, Thread.Sleep(500))
                {
                    kernel.Hub.PublishAsync(new PromotionDbChangedMessage()).Wait();
                    response = kernel.Channel<IPromotionEngine>().ApplyPromotionByRedemptionMode(RedemptionMode.OnTotal, request);
                }

                Assert.Equal(2001, response.AppliedPromotions.Single().Id);
                var rejected = response.RejectedPromotions.Single(p => p.Id == 2002);
                Assert.Equal(PromotionRejectionCause.InvalidSaleAmount, rejected.PromotionRejectionCause);
            }
        }

        [Fact]
        public void A_same_code_product_set_takes_the_code_its_sort_puts_first()
        {
            var kernel = new PluginKernel("PromotionEngine", "PromotionTool", "OrdersDb", "ProductOutage", "ProductsDb");
            File.WriteAllText(Path.Combine(kernel.DataFolder, "restaurant-promotion-db.xml"), @"<PromotionDb>
  <PromotionData priority=""1""><Promotion id=""2003"" redemptionMode=""OnTotal""><name>Dearest free</name>
    <Conditions><ProductSet alias=""A"" codes=""100|200"" qty=""1"" sameCode=""true"" sort=""MostExpensiveFirst"" /></Conditions>
    <Actions><SetItemPrice item=""A"" price=""0"" /></Actions></Promotion></PromotionData>
</PromotionDb>");
            using (kernel.Start())
            {
                var sale = new Sale { Amount = 25, NetTotalAmount = 25, BeforeDiscountNetTotalAmount = 25, Type = "EAT_IN" };
                sale.SaleItems.Add(new SaleItem { Seq = 1, Qty = 1, Code = 100, UnitPrice = 10, NetUnitPrice = 10, TotalPrice = 10, Name = "Burger" });
                sale.SaleItems.Add(new SaleItem { Seq = 2, Qty = 1, Code = 200, UnitPrice = 15, NetUnitPrice = 15, TotalPrice = 15, Name = "Menu" });
                var request = new PromotionRequest { State = new State { StoreId = 1234, LanguageCode = "en-US", Sale = sale } };

                PromotionResponse response = null;
                for (int i = 0; i < 60 && (response == null || !response.AppliedPromotions.Any()); i++, Thread.Sleep(500))
                {
                    kernel.Hub.PublishAsync(new PromotionDbChangedMessage()).Wait();
                    response = kernel.Channel<IPromotionEngine>().ApplyPromotionByRedemptionMode(RedemptionMode.OnTotal, request);
                }

                Assert.Equal(2, ((SetItemPriceResponse)response.AppliedPromotions.Single().Actions.Single()).Seq);
            }
        }
    }
}
