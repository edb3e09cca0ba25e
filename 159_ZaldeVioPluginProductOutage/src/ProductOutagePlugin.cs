/*
 * Binds the outage watcher to the plugin lifecycle: OnStart watches prodoutage.xml in the
 * configured data folder, OnStop ends the watch, and GetOutageProducts hands out whatever list the
 * watcher last loaded.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.ProductOutage;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ProductOutage
{
    public class ProductOutagePlugin : ProductOutageBase
    {
        private const string FileName = "prodoutage.xml";

        [Import]
        public ILogger Logger { private get; set; }

        [Import]
        public IProductOutage ProductOutage { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public override IEnumerable<int> GetOutageProducts()
        {
            // Returns the list held at call time; a later reload swaps in a new list rather than
            // changing this one.
            return ProductOutage.ProductIds;
        }

        public override IEnumerable<LogDescriptor> LogTable => Logs.Table;

        public override void OnStart()
        {
            ProductOutage.Start(SystemProperties.Get(DefaultSystemProperties.DataFolder, null), FileName);
        }

        public override void OnStop()
        {
            ProductOutage.Stop();
        }
    }
}
