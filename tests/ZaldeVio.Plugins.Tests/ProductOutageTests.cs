using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.ProductOutage;

namespace ZaldeVio.Plugins.Tests
{
    public class ProductOutageTests
    {
        [Fact]
        public void GetOutageProducts_gives_the_codes_of_the_data_file_and_a_change_of_it_is_loaded_and_announced_once()
        {
            using (var kernel = PluginKernel.Start("ProductOutage"))
            {
                Assert.Equal(new[] { 1001 }, kernel.Channel<IProductOutage>().GetOutageProducts());
                var announced = new BlockingCollection<ProductOutageModifiedMessage>();
                kernel.Hub.Subscribe<ProductOutageModifiedMessage>(ProductOutageModifiedMessage.DefaultTopic, announced.Add);
                File.WriteAllText(Path.Combine(kernel.DataFolder, "prodoutage.xml"), "<ProdOutageDb><Product code=\"1002\" /></ProdOutageDb>");
                Assert.True(announced.TryTake(out _, 10000), kernel.Log);
                Thread.Sleep(2000);
                Assert.Empty(announced);
                Assert.Equal(new[] { 1002 }, kernel.Channel<IProductOutage>().GetOutageProducts());
            }
        }
    }
}
