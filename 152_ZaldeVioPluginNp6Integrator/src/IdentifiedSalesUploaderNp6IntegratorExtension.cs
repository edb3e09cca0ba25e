namespace ZaldeVio.Plugin.Np6Integrator
{
    using System;
    using System.ComponentModel.Composition;
    using ZaldeVio.Contracts.PosContracts.Np6Integrator;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Framework.Logging;
    using System.Collections.Generic;
    using System.Linq;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;

    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("IdentifiedSalesUploader")]
    public class IdentifiedSalesUploaderNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// The PluginHost instance.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Gets or sets the ConfigurationManager.
        /// </summary>
        [Import]
        internal IConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Gets or sets the microkernel manager
        /// </summary>
        [Import]
        internal IMicrokernel Microkernel { get; set; }

        /// <summary>
        /// Logger object, initialized by MEF via ILogger.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// When it is called, make all the load of the class.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Instance laoded
            this._instance = instance;

            // Check to see if the service is present in the differents modes
            if (!this.HasFoeService())
            {
                // Without a FOE service the uploader is neither added to the topology nor given
                // merged settings.
                return;
            }

            // Check to see if it is needed to load up in failover mode
            bool isFailOverEnabled = Convert.ToBoolean(_instance.GetConfigurationParam("Store.wide", "Offers", "isFailoverEnabled", bool.FalseString));

            if (isFailOverEnabled)
            {
                this.Logger.WriteDebug("Loading IdentifiedSalesUploader feature with failover options enabled.");
            }

            // add the plugin to the server options
            var option = isFailOverEnabled ?
                         new PluginTopologyOptions(false, true, true) :
                         new PluginTopologyOptions(true, false, true);

            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.IdentifiedSalesUploader.dll", null, true, option);

            // Merge NP6 configuration into ZaldeVio
            MergeConfiguration();
        }

        /// <summary>
        /// When it is called, the extension is made.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        /// <summary>
        /// Checks to see if there are FOE services in NP6
        /// </summary>
        /// <returns>
        /// True if there are FOE services; otherwise, false.
        /// </returns>
        private bool HasFoeService()
        {
            // Take the FOE service
            return this._instance.GetServices("FOE").Any();
        }

        /// <summary>
        /// Merge the IdentifiedSalesUploader configuration.
        /// </summary>
        private void MergeConfiguration()
        {
            // Read section
            Section conf = this.ConfigurationManager.ReadSection("IdentifiedSalesUploader");

            // Return if there are no config
            if (null == conf)
            {
                return;
            }

            // Take the parameters
            List<Parameter> param = new List<Parameter>(conf.Parameters);

            // get the config
            string uploaderEnabled = this._instance.GetConfigurationParam(
                "Store.wide",
                "Promotion",
                "enablePurchaseHistoryTransmission",
                "true");
            string uploadInterval = this._instance.GetConfigurationParam(
                "Store.wide",
                "Promotion",
                "purchaseHistoryTransmissionInterval",
                null);
            string detailedSalesItemEnabled = this._instance.GetConfigurationParam(
                "Store.wide",
                "Promotion",
                "enableComponentsOnIdentifiedSalesForOffers",
                "false");

            // The transmission is enabled or not
            if (!String.IsNullOrWhiteSpace(uploaderEnabled))
            {
                // Find returns null if the section lacks EnableUploader, and the assignment then
                // throws. The same holds for UploadInterval below.
                param.Find(x => x.Name == "EnableUploader").ValueString = uploaderEnabled;
            }

            // When is going to be uploaded
            if (!String.IsNullOrWhiteSpace(uploadInterval))
            {
                // The store gives whole minutes and the section stores a TimeSpan string, so 15
                // becomes "00:15:00". Text that is not an integer throws.
                param.Find(x => x.Name == "UploadInterval").ValueString = TimeSpan.FromMinutes(Int32.Parse(uploadInterval)).ToString();
            }

            // Is is necessary to send the components on a sales item, because of the detailed sales item
            if (string.IsNullOrWhiteSpace(detailedSalesItemEnabled))
            {
                // An empty store value explicitly turns detailed sale items off.
                detailedSalesItemEnabled = "false";
            }

            Parameter detailedSaleItems = param.Find(x => x.Name == "EnableDetailedSaleItems");
            // Unlike the two parameters above, this one is optional in the section.
            if (detailedSaleItems != null)
            {
                detailedSaleItems.ValueString = detailedSalesItemEnabled;
            }

            // Save the configuration
            this.ConfigurationManager.UpdateSection(conf, false, true, true);
        }
    }
}
