using System;
using System.Configuration;
using Alridex.Utils;

namespace Alridex.MiniORB
{
    public class MiniORBSettings : AlridexSettings
    {
        private MiniORBSettings()
        {
            StylesUri = new Uri("Default", UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Number of orders visible at once, limited to 1–16.
        /// </summary>
        [IntegerValidator(MinValue = 1, MaxValue = 16)]
        [ConfigurationProperty("ORBTotalVisible", DefaultValue = 10, IsRequired = false)]
        public int ORBTotalVisible
        {
            get { return (int)this["ORBTotalVisible"]; }
            set { this["ORBTotalVisible"] = value; }
        }

        /// <summary>
        /// Time to display the order after being READY to pick up before removing it from the screen.
        /// </summary>
        [IntegerValidator(MinValue = 0, MaxValue = 30)]
        [ConfigurationProperty("OrderReadyRemovalDelayInSeconds", DefaultValue = 3, IsRequired = false)]
        public int OrderReadyRemovalDelayInSeconds
        {
            get { return (int)this["OrderReadyRemovalDelayInSeconds"]; }
            set { this["OrderReadyRemovalDelayInSeconds"] = value; }
        }

        /// <summary>
        /// Time a order should be READY to pick up before it sends a message to the KDS informing that it should be show on the KDSs too.
        /// </summary>
        [IntegerValidator(MinValue = 1)]
        [ConfigurationProperty("OrderReadyWarningInSeconds", DefaultValue = 120, IsRequired = false)]
        public int OrderReadyWarningInSeconds
        {
            get { return (int)this["OrderReadyWarningInSeconds"]; }
            set { this["OrderReadyWarningInSeconds"] = value; }
        }


        /// <summary>
        /// The number of characters to ignore at the end of the orderNumber barcode input.
        /// </summary>
        [IntegerValidator(MinValue = 0, MaxValue = 10)]
        [ConfigurationProperty("CheckDigitLength", DefaultValue = 0, IsRequired = false)]
        public int CheckDigitLength
        {
            get { return (int)this["CheckDigitLength"]; }
            set { this["CheckDigitLength"] = value; }
        }

        [ConfigurationProperty("StyleName", DefaultValue = "Default", IsRequired = false)]
        public Uri StylesUri
        {
            get 
            {
                string tempUri = this["StyleName"].ToString();
                tempUri = "pack://application:,,,/Alridex.MiniORB.Styles." + tempUri + ";component/MiniORB.xaml";
                return new Uri(tempUri);
            }
            set
            {
                // Stores the whole Uri, and the getter builds a pack URI from its text, so a value
                // that is already a full pack URI would be wrapped a second time.
                this["StyleName"] = value; 
            }
        }


        [ConfigurationProperty("DisplayTimeFeature", DefaultValue = false, IsRequired = false)]
        public bool DisplayTimeFeature
        {
            get { return (bool)this["DisplayTimeFeature"]; }
            set { this["DisplayTimeFeature"] = value; }
        }

        /// <summary>
        /// One shared instance for the whole process, read by both the window and the controller.
        /// </summary>
        public static MiniORBSettings Current = new MiniORBSettings();
    }
}
