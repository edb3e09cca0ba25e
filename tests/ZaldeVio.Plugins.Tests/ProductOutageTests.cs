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
        public void GetOutageProducts_gives_the_codes_of_the_data_file()
        {
            using (var kernel = PluginKernel.Start("ProductOutage"))
                Assert.Equal(new[] { 1001 }, kernel.Channel<IProductOutage>().GetOutageProducts());
        }
    }
}
