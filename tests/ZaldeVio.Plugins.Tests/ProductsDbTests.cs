using System.Collections.Concurrent;
using System.IO;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugins.Tests
{
    // Data: PosData/product-db.xml (combo 1000, items 100/200/300/310, ...), names-db.xml (en_US names), store-db.xml (version 1, en_US).
    public class ProductsDbTests
    {
        [Fact]
        public void A_known_product_is_found_with_its_name_and_class()
        {
            using (var kernel = PluginKernel.Start("ProductsDb"))
            {
                var product = kernel.Channel<IProductsDb>().LoadProductByCode(1000);
                Assert.Equal("Sandwich Meal", product.LongName);
                Assert.Equal(ProductDbClass.ValueMeal, product.ProductClass);
            }
        }

        [Fact]
        public void An_unknown_product_is_null()
        {
            using (var kernel = PluginKernel.Start("ProductsDb"))
                Assert.Null(kernel.Channel<IProductsDb>().LoadProductByCode(4242));
        }

        [Fact]
        public void Reload_reads_the_files_again_and_publishes_the_store_version()
        {
            using (var kernel = PluginKernel.Start("ProductsDb"))
            {
                var modified = new BlockingCollection<ProductDbModifiedMessage>();
                kernel.Hub.Subscribe<ProductDbModifiedMessage>(ProductDbModifiedMessage.DefaultTopic, modified.Add);
                File.WriteAllText(Path.Combine(kernel.DataFolder, "product-db.xml"),
                    "<ProductDb><Product><ProductCode>7</ProductCode></Product></ProductDb>");

                kernel.Channel<IProductsDb>().Reload();

                Assert.True(modified.TryTake(out var message, 10000));
                Assert.Equal("1", message.ConfigurationVersion);
                Assert.NotNull(kernel.Channel<IProductsDb>().LoadProductByCode(7));
                Assert.Null(kernel.Channel<IProductsDb>().LoadProductByCode(1000));
            }
        }

        [Fact]
        public void A_product_shows_numbers_instead_of_modifiers_by_its_own_flag_not_by_the_orb_trigger()
        {
            var kernel = new PluginKernel("ProductsDb");
            File.WriteAllText(Path.Combine(kernel.DataFolder, "product-db.xml"),
                "<ProductDb><Product><ProductCode>7</ProductCode><Production><TriggerDisplayOnOrb>false</TriggerDisplayOnOrb>" +
                "<DisplayNumbersInsteadofModifiers>true</DisplayNumbersInsteadofModifiers></Production></Product>" +
                "<Product><ProductCode>8</ProductCode><Production /></Product></ProductDb>");
            using (kernel.Start())
            {
                var products = kernel.Channel<IProductsDb>();
                Assert.False(products.LoadProductByCode(7).ProductionData.TriggerDisplayOnOrb);
                Assert.True(products.LoadProductByCode(7).ProductionData.DisplayNumbersInsteadofModifiers);
                Assert.True(products.LoadProductByCode(8).ProductionData.TriggerDisplayOnOrb);
                Assert.False(products.LoadProductByCode(8).ProductionData.DisplayNumbersInsteadofModifiers);
            }
        }

        [Fact]
        public void Without_store_and_names_files_products_have_no_name_and_a_repeated_code_keeps_its_last_entry()
        {
            var kernel = new PluginKernel("ProductsDb");
            File.Delete(Path.Combine(kernel.DataFolder, "store-db.xml"));
            File.Delete(Path.Combine(kernel.DataFolder, "names-db.xml"));
            File.WriteAllText(Path.Combine(kernel.DataFolder, "product-db.xml"),
                "<ProductDb><Product productClass=\"Product\"><ProductCode>7</ProductCode></Product>" +
                "<Product productClass=\"Choice\"><ProductCode>7</ProductCode></Product></ProductDb>");
            using (kernel.Start())
            {
                var product = kernel.Channel<IProductsDb>().LoadProductByCode(7);
                Assert.Equal(ProductDbClass.Choice, product.ProductClass);
                Assert.Null(product.LongName);
                kernel.AssertLogged("Failed to load store-db.xml");
            }
        }
    }
}
