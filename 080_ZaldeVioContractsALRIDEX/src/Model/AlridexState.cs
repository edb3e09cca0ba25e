using System;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZaldeVio.Contracts.ALRIDEX.Configurations;
using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Contracts.ALRIDEX.Model.Orders;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    /// <summary>
    /// Alridex state.
    /// </summary>
    public class AlridexState
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="alridexName">Alridex name.</param>
        /// <param name="imagesBaseUrl">Images base url.</param>
        public AlridexState(string alridexName, string imagesBaseUrl, Config config)
        {
            // Sub-models must be created before Parse, which fills each of them from the same XML.
            AlridexName = alridexName;
            ConfigData = new ConfigData(imagesBaseUrl);
            MainSettings = new MainSettings();
            AlridexInfo = new AlridexInfo();
            OrdersInfo = new OrdersInfo();
            Parse();
            // Serial port settings come from the workflow service config, not from the display
            // XML.
            LoadBumpBarChromeExtensionInfo(config);
            // MinValue marks that no time without orders has been recorded yet.
            DateTimeWithoutOrders = DateTime.MinValue;
            // Touch-bump settings are copied after Parse so they are not left to the values from
            // the state XML.
            this.ConfigData.EnhancedBumpByTouchEnable = config.EnhancedBumpByTouchEnableConfig.EnhancedBumpByTouchEnable.Value;
            this.ConfigData.EnhancedBumpByTouchBackgroundColor = config.EnhancedBumpByTouchEnableConfig.BackgroundColor.Value;
            this.ConfigData.EnhancedBumpByTouchDisplayMode = config.EnhancedBumpByTouchEnableConfig.DisplayMode.Value;
        }

        /// <summary>
        /// LoadBumpBarChromeExtensionInfo.
        /// </summary>
        /// <param name="config">Workflow Service config.</param>
        public void LoadBumpBarChromeExtensionInfo(Config config)
        {
            BumpBarChromeExtensionConfig bumpBarConfig = config.BumpBarChromeExtensionConfig;
            // A new instance each call; a setting with a blank value keeps the default of
            // BumpBarChromeExtensionInfo.
            BumpBarChromeExtensionInfo = new BumpBarChromeExtensionInfo();
            if (!string.IsNullOrWhiteSpace(bumpBarConfig.Databits.ValueString))
            {
                // ValueString is checked so that Value is only read when the setting actually
                // holds text.
                BumpBarChromeExtensionInfo.Databits = bumpBarConfig.Databits.Value;
            }

            if (!string.IsNullOrWhiteSpace(bumpBarConfig.Stopbits.ValueString))
            {
                BumpBarChromeExtensionInfo.Stopbits = bumpBarConfig.Stopbits.Value;
            }

            if (!string.IsNullOrWhiteSpace(bumpBarConfig.Baudrate.ValueString))
            {
                // The configured baud rate is stored in the Bitrate property.
                BumpBarChromeExtensionInfo.Bitrate = bumpBarConfig.Baudrate.Value;
            }

            if (!string.IsNullOrWhiteSpace(bumpBarConfig.Portname.ValueString))
            {
                BumpBarChromeExtensionInfo.Portname = bumpBarConfig.Portname.Value;
            }

            if (!string.IsNullOrWhiteSpace(bumpBarConfig.Parity.ValueString))
            {
                BumpBarChromeExtensionInfo.Parity = bumpBarConfig.Parity.Value;
            }
        }

        /// <summary>
        /// Gets or sets the alridex name.
        /// </summary>
        public string AlridexName { get; set; }

        /// <summary>
        /// Gets the configuration being used in the current alridex.
        /// </summary>
        public ConfigData ConfigData { get; private set; }

        /// <summary>
        /// Gets or sets information about the main settings of this alridex.
        /// </summary>
        public MainSettings MainSettings { get; set; }

        /// <summary>
        /// Gets a range of measurements that define the size of a list in this alridex.
        /// </summary>
        public ZoomParameters ZoomParameters
        {
            get
            {
                // Recomputed on every read from the current zoom factor, so it follows changes to
                // MainSettings.
                return ConfigData.GetZoomParameters(this.MainSettings.ZoomFactor);
            }
        }

        /// <summary>
        /// Gets or sets information about the current alridex instance.
        /// </summary>
        public AlridexInfo AlridexInfo { get; set; }

        /// <summary>
        /// Gets or sets information about the current alridex orders.
        /// </summary>
        public OrdersInfo OrdersInfo { get; set; }

        /// <summary>
        /// Gets or sets information about the current BumpBar extension.
        /// </summary>
        public BumpBarChromeExtensionInfo BumpBarChromeExtensionInfo { get; protected set; }

        /// <summary>
        /// Gets or sets the date without orders.
        /// </summary>
        [JsonIgnore]
        public DateTime DateTimeWithoutOrders { get; set; }

        /// <summary>
        /// Date time of server.
        /// </summary>
        public DateTime ServerDateTime
        {
            get
            {
                // Local time of the machine running this code, taken at each read.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Parse data.
        /// </summary>
        private void Parse()
        {
            // Starts every sub-model from an empty ALRIDEX document holding only a Command element.
            var xml = XElement.Parse("<ALRIDEX><Command/></ALRIDEX>");
            MainSettings.Parse(xml);
            ConfigData.Parse(xml);
            AlridexInfo.Parse(xml);
            OrdersInfo.Parse(xml);
        }
    }
}
