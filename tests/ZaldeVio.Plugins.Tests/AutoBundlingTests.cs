using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Contracts.AutoBundling;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugins.Tests
{
    // Catalog: PosData/product-db.xml, combo 1000 = choice 901 (item 100) + 902 (item 200) + 903 (drinks group 950: 300, 310).
    public class AutoBundlingTests
    {
        private static SaleItem Item(int code, int line, int level = 0, int solvedChoice = 0, params SaleItem[] children) =>
            new SaleItem { ProductCode = code, ItemCode = line, Quantity = 1, Level = level, SolvedChoice = solvedChoice, Children = children.ToList() };

        private static Sale Sale(params SaleItem[] items) => new Sale { SaleItems = items.ToList() };

        private static string Bundle(PluginKernel kernel, Sale sale, bool insert = false) =>
            kernel.Channel<IAutoBundling>().ProcessAutoBundlingRequest(sale, insert);

        private static string[] Actions(string xml) =>
            XElement.Parse(xml).Elements("CCM").Select(ccm => (string)ccm.Attribute("createNewCCM") + " " + (int)ccm.Attribute("ccmCode") + " " + (int)ccm.Attribute("ccmLine") + ": " +
                string.Join(",", ccm.Elements("BundleItem").Select(b => (int)b.Attribute("productCode") + "/" + (int)b.Attribute("solvedChoice") + "/" + (string)b.Attribute("mandatory") + "/" + (int)b.Attribute("productItemCode"))))
            .ToArray();

        // AutoBundling reads the combos from ProductsDb when it starts; started beside it, it may come first,
        // fail and be started again by the kernel a few seconds later.
        private static PluginKernel Start()
        {
            var kernel = PluginKernel.Start("ProductsDb", "AutoBundling");
            kernel.WaitForLog("Plugin ZaldeVio.Plugin.AutoBundling.dll started!");
            return kernel;
        }

        [Fact]
        public void Loose_items_are_grouped_into_a_new_combo()
        {
            using (var kernel = Start())
                Assert.Equal(new[] { "true 1000 0: 100/901/true/1,200/902/true/2,310/903/true/3" },
                    Actions(Bundle(kernel, Sale(Item(100, 1), Item(200, 2), Item(310, 3)))));
        }

        [Fact]
        public void A_missing_choice_or_a_sale_discount_makes_no_combo_and_loose_items_fill_a_combo_in_the_sale()
        {
            using (var kernel = Start())
            {
                Assert.Empty(Actions(Bundle(kernel, Sale(Item(100, 1), Item(200, 2)))));
                var discounted = Sale(Item(100, 1), Item(200, 2), Item(300, 3));
                discounted.Promotions.Add(new Promotion { IsSaleDiscount = true });
                Assert.Empty(Actions(Bundle(kernel, discounted)));

                var withCombo = Sale(Item(1000, 1, children: Item(100, 2, 1, 901)), Item(200, 3), Item(300, 4));
                Assert.Empty(Actions(Bundle(kernel, withCombo)));
                Assert.Equal(new[] { "false 1000 1: 200/902/false/3,300/903/false/4" }, Actions(Bundle(kernel, withCombo, true)));
            }
        }

        [Fact]
        public void A_modified_catalog_is_read_again()
        {
            using (var kernel = Start())
            {
                var sale = Sale(Item(100, 1), Item(200, 2), Item(300, 3));
                Assert.Single(Actions(Bundle(kernel, sale)));

                var file = Path.Combine(kernel.DataFolder, "product-db.xml");
                File.WriteAllText(file, File.ReadAllText(file).Replace("<ProductCode>300</ProductCode></Component>", "<ProductCode>310</ProductCode></Component>"));
                kernel.Channel<IProductsDb>().Reload();

                for (var i = 0; i < 50 && Actions(Bundle(kernel, sale)).Any(); i++) Thread.Sleep(200);
                Assert.Empty(Actions(Bundle(kernel, sale)));
            }
        }

        [Fact]
        public void Without_the_products_db_the_plugin_does_not_start()
        {
            using (var kernel = PluginKernel.Start("AutoBundling"))
            {
                Assert.Throws<ServiceNotFoundException>(() => Bundle(kernel, Sale(Item(100, 1))));
                kernel.AssertLogged("Could not start plugin ZaldeVio.Plugin.AutoBundling.dll. ---> " + typeof(ServiceNotFoundException).FullName + ": No instance of service " + typeof(IProductsDb).FullName);
            }
        }
    }
}
