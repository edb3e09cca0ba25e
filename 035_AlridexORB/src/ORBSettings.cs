using System;
using System.Collections.Generic;
using System.Configuration;
using Alridex.Utils;

namespace Alridex.ORB
{
    /// <summary>
    /// The screen settings of the order-ready board; ORBController fills them from the INIT command.
    /// </summary>
    public class ORBSettings : AlridexSettings
    {
        private ORBSettings()
        {
            StylesUri = new Uri("Default", UriKind.RelativeOrAbsolute);
            Columns = new ColumnConfigCollection();
        }

        /// <summary>
        /// Style assembly Alridex.ORB.Styles.&lt;name&gt; (Default or Right) and its ORB.xaml dictionary.
        /// </summary>
        [ConfigurationProperty("StyleName", DefaultValue = "Default", IsRequired = false)]
        public Uri StylesUri
        {
            get { return new Uri("pack://application:,,,/Alridex.ORB.Styles." + this["StyleName"] + ";component/ORB.xaml"); }
            set { this["StyleName"] = value; }
        }

        /// <summary>
        /// Marquee scroll step per rendered frame.
        /// </summary>
        [ConfigurationProperty("PixelsPerFrame", DefaultValue = 2, IsRequired = false)]
        public int PixelsPerFrame
        {
            get { return (int)this["PixelsPerFrame"]; }
            set { this["PixelsPerFrame"] = value; }
        }

        [ConfigurationProperty("PromoMessageDelayUpdateInSeconds", DefaultValue = 3, IsRequired = false)]
        public int PromoMessageDelayUpdateInSeconds
        {
            get { return (int)this["PromoMessageDelayUpdateInSeconds"]; }
            set { this["PromoMessageDelayUpdateInSeconds"] = value; }
        }

        /// <summary>
        /// Number of boards sharing the orders of a column, and this board's index among them.
        /// </summary>
        [IntegerValidator(MinValue = 1)]
        [ConfigurationProperty("Instances", DefaultValue = 1, IsRequired = false)]
        public int Instances
        {
            get { return (int)this["Instances"]; }
            set { SetProperty(value, "Instances", 1); }
        }

        [IntegerValidator(MinValue = 0)]
        [ConfigurationProperty("InstanceIndex", DefaultValue = 0, IsRequired = false)]
        public int InstanceIndex
        {
            get { return (int)this["InstanceIndex"]; }
            set { SetProperty(value, "InstanceIndex", 0); }
        }

        [ConfigurationProperty("GalveRelCounterAssembly", DefaultValue = "galverel", IsRequired = false)]
        public string GalveRelCounterAssembly
        {
            get { return (string)this["GalveRelCounterAssembly"]; }
            set { this["GalveRelCounterAssembly"] = value; }
        }

        [ConfigurationProperty("MarqueeAnimation", DefaultValue = true, IsRequired = false)]
        public bool MarqueeAnimation
        {
            get { return (bool)this["MarqueeAnimation"]; }
            set { this["MarqueeAnimation"] = value; }
        }

        [ConfigurationProperty("HeightChangeDurationInMilliseconds", DefaultValue = 500, IsRequired = false)]
        public int HeightChangeDurationInMilliseconds
        {
            get { return (int)this["HeightChangeDurationInMilliseconds"]; }
            set { this["HeightChangeDurationInMilliseconds"] = value; }
        }

        [ConfigurationProperty("PromoAreaEnabled", DefaultValue = false, IsRequired = false)]
        public bool PromoAreaEnabled
        {
            get { return (bool)this["PromoAreaEnabled"]; }
            set { this["PromoAreaEnabled"] = value; }
        }

        [ConfigurationProperty("DefaultSlideTimeInSeconds", DefaultValue = 5.0, IsRequired = false)]
        public double DefaultSlideTimeInSeconds
        {
            get { return (double)this["DefaultSlideTimeInSeconds"]; }
            set { this["DefaultSlideTimeInSeconds"] = value; }
        }

        /// <summary>
        /// Lower-case text: "true" (alternate language only), "both" or "false".
        /// </summary>
        [ConfigurationProperty("DisplayAlternateLanguage", DefaultValue = "false", IsRequired = false)]
        public string DisplayAlternateLanguage
        {
            get { return (string)this["DisplayAlternateLanguage"]; }
            set { this["DisplayAlternateLanguage"] = value; }
        }

        [ConfigurationProperty("AlternativeLanguage", DefaultValue = "", IsRequired = false)]
        public string AlternativeLanguage
        {
            get { return (string)this["AlternativeLanguage"]; }
            set { this["AlternativeLanguage"] = value; }
        }

        /// <summary>
        /// One entry per column (OrdersPerColumn&lt;i&gt; in INIT), in column order.
        /// </summary>
        public ColumnConfigCollection Columns { get; set; }

        /// <summary>
        /// One shared instance for the whole process, read by the window, the views and the controller.
        /// </summary>
        public static ORBSettings Current = new ORBSettings();
    }

    /// <summary>
    /// Size of one column: orders shown per board instance and the heights of the newest
    /// (foreground) and older (background) order items.
    /// </summary>
    public class ColumnConfig
    {
        public int Index { get; set; }
        public int OrdersPerInstance { get; set; }
        public int BackgroundItemHeight { get; set; }
        public int ForegroundItemHeight { get; set; }
    }

    public class ColumnConfigCollection : List<ColumnConfig>
    {
    }
}
