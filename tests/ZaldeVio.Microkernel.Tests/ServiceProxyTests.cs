using System;
using System.IO;
using System.ServiceModel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.ServiceContracts;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public interface ICountingContract : IService
    {
        int Count();
    }

    /// <summary>A contract that takes its base's methods and, through the base, those of IService.</summary>
    [ServiceContract]
    public interface ICounterService : ICountingContract
    {
    }

    public class ServiceProxyTests : IDisposable
    {
        private readonly string _output = Path.Combine(Path.GetTempPath(), "mk-proxies-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(_output, true); } catch (IOException) { }
        }

        private class Counter : ICounterService
        {
            public int Calls;
            public int Count() { return ++Calls; }
            public bool Ping() { return true; }
            public ZaldeVioServiceMetadata GetZaldeVioServiceMetadata() { return null; }
        }

        [Fact]
        public void A_contract_that_inherits_another_contract_gets_a_proxy_that_calls_through()
        {
            var container = Kernel.Compose(typeof(IServiceProxyFactory).Assembly.GetType("ZaldeVio.Framework.Microkernel.Network.ServiceMgr.ServiceManagerProxyGenerator"), typeof(SystemProperties));
            container.GetExportedValue<ISystemProperties>().AddFromArguments(new[] { "-DOutputFolder=" + _output });

            var proxy = container.GetExportedValue<IServiceProxyFactory>().GetServiceHostProxy<ICounterService>(new Counter());
            proxy.Count();

            Assert.True(proxy.Ping());
            Assert.Equal(2, proxy.Count());
        }
    }
}
