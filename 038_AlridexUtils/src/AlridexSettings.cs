using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Alridex.Utils
{
    public class AlridexSettings : ConfigurationSection
    {


        /// <summary>
        /// On a rejected value, such as one failing a validator, the default is stored instead, so
        /// the setters never throw for out-of-range input.
        /// </summary>
        public void SetProperty(object val, string propName, object defaultVal)
        {
            try
            {
                this[propName] = val;
            }
            catch
            {
                this[propName] = defaultVal;
            }

        }
        #region MachineConfig

        #region Monitor Config
        /// <summary>
        ///  Frame refresh rate in hertzes ( in between range 15 - 60) The most frequent being 30 Hz.
        /// </summary>
        [ConfigurationProperty("DesiredFrameRateProperty", DefaultValue = 30, IsRequired = false)]
        [IntegerValidator(MinValue = 15, MaxValue = 60)]
        public int DesiredFrameRateProperty
        {
            get { return (int)this["DesiredFrameRateProperty"]; }
            set { SetProperty(value, "DesiredFrameRateProperty", 30); }
        }
        ///  <summary>
        /// / Desired monitor where the app should be shown ( Range 0 - 5)
        ///  </summary>
        [ConfigurationProperty("DesiredScreenIndex", DefaultValue = 0, IsRequired = false), IntegerValidator(MinValue = 0, MaxValue = 5)]
        public int DesiredScreenIndex
        {
            get { return (int)this["DesiredScreenIndex"]; }
            set { SetProperty(value, "DesiredScreenIndex", 0); }
        }

        /// <summary>
        /// Show or hide the mouse cursor on the canvas.
        /// </summary>
        [ConfigurationProperty("ShowMouseCursor", DefaultValue = "true", IsRequired = false)]
        public bool ShowMouseCursor
        {
            get { return (bool)this["ShowMouseCursor"]; }
            set { this["ShowMouseCursor"] = value; }
        }

        /// <summary>
        /// Width in pixels of the WPF App rendering if fullscreen is false.
        /// </summary>
        [ConfigurationProperty("Width", DefaultValue = 1024, IsRequired = false), IntegerValidator(MinValue = 0)]
        public int Width
        {
            get { return (int)this["Width"]; }
            set { SetProperty(value, "Width", 1024); }
        }

        /// <summary>
        /// Height in pixels of the WPF App rendering if fullscreen is false.
        /// </summary>
        [ConfigurationProperty("Height", DefaultValue = 768, IsRequired = false), IntegerValidator(MinValue = 0)]
        public int Height
        {
            get { return (int)this["Height"]; }
            set { SetProperty(value, "Height", 768); }
        }

        /// <summary> 
        /// Amount of digits to be displayed as order number in the screen
        /// </summary>
        [ConfigurationProperty("OrderIDDigits", DefaultValue = 2, IsRequired = false)]
        [IntegerValidator(MinValue = 1)]
        public int OrderIDDigits
        {
            get { return (int)this["OrderIDDigits"]; }
            set { SetProperty(value, "OrderIDDigits", 2); }
        }

        #endregion
        #region RegisterMapping config

        /// <summary>
        /// The format of registers mapping should be like this:
        /// 
        /// "1,100|2,200|3,300|4,400"
        /// </summary>

        [ConfigurationProperty("RegisterMapping", IsRequired = false)]
        public string RegisterMapping
        {
            // Throws when the property was never assigned and has no default.
            get { return this["RegisterMapping"].ToString(); }
            set
            {
                // Rules are rebuilt only through this setter; loading from the file does not call
                // it, so RegisterMappingRules stays null until it is assigned.
                this["RegisterMapping"] = value;
                if (!string.IsNullOrEmpty(value))
                {
                    var arrAux = new string[] { };
                    // Entries without a comma are skipped and fields beyond the second ignored, so
                    // "1,100|bad|2,200,x" gives rules 1 to 100 and 2 to 200. arrAux is reused per
                    // entry and relies on the where clause running before select for each element.
                    RegisterMappingRules =
                        (from val in value.Split('|').ToList()
                            where (arrAux = val.Split(',')).Length > 1
                            select new KeyValuePair<string, string>(arrAux[0], arrAux[1]))
                            .ToList();
                }
                else
                    RegisterMappingRules = new List<KeyValuePair<string, string>>();
            }
        }
        public List<KeyValuePair<string, string>> RegisterMappingRules { get; set; }


        #endregion

        #endregion

        [ConfigurationProperty("tableServiceOrdersToDisplayOnORB", IsRequired = false)]
        public List<string> TableServiceOrdersToDisplayOnOrb
        {
            get { return (List<string>)this["tableServiceOrdersToDisplayOnORB"]; }
            set { this["tableServiceOrdersToDisplayOnORB"] = value; }
        }
    }
}
