using System;
using System.IO;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Promotion;

namespace ZaldeVio.Plugins.Tests
{
    // 162 PromotionTool imports PosData/promotion-db.xml (promotion 1001) at start and again on ReloadPromotionDb.
    public class PromotionToolTests
    {
        [Fact]
        public void A_changed_file_that_could_not_be_read_at_a_reload_is_read_at_the_next()
        {
            using (var kernel = PluginKernel.Start("PromotionTool"))
            {
                var tool = kernel.Channel<IPromotionTool>();
                var file = Path.Combine(kernel.DataFolder, "promotion-db.xml");
                File.WriteAllText(file, File.ReadAllText(file).Replace("1001", "1002"));
                // Another program holds the file while the first reload runs.
                using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                    Assert.ThrowsAny<Exception>(() => tool.ReloadPromotionDb());

                tool.ReloadPromotionDb();

                Assert.Contains("Free coffee", tool.LoadPromotionById("1002"));
            }
        }

        [Fact]
        public void An_imported_update_that_sets_a_promotion_inactive_takes_it_out_of_the_active_promotions()
        {
            using (var kernel = PluginKernel.Start("PromotionTool"))
            {
                var tool = kernel.Channel<IPromotionTool>();
                var file = Path.Combine(kernel.DataFolder, "promotion-update.xml");
                File.WriteAllText(file, "<PromotionDb><PromotionDataUpdate id=\"1001\" status=\"INACTIVE\" /></PromotionDb>");

                tool.ImportPromotionsFromFile(file);

                Assert.DoesNotContain("Free coffee", tool.GetPromotionsActiveMode());
            }
        }
    }
}
