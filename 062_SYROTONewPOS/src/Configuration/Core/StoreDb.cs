/*
 * Turns a store-wide XML configuration into in-memory lookup tables and answers typed queries
 * against them. Build must run first. It reads the color, day part, localization, store detail,
 * user-interface, smart-routing, order-display, EFT media, analytics, active-mode and image
 * sections into dictionaries, then empties the XML tree. The getters read only those dictionaries
 * and fall back to default tables in Constants when a key is absent. The bool and int variants add
 * parsing, defaults and range limits on top of the string getters. Any failure during Build is
 * rethrown as a ConfigurationException that names the section being read.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.XPath;
using SYROTO.NewPOS.Configuration.Entities;
using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Configuration.Core
{
    /// <summary>
    /// Several dictionaries are exposed both as public properties and through explicit IStoreDb
    /// members. The explicit ones, such as GetColor, GetEftMedia and GetAnalytics, can only be
    /// reached through an IStoreDb reference.
    /// </summary>
    internal class StoreDb : Db, IStoreDb
    {
        /// <summary>
        /// Keyed by each color element's name attribute exactly as written, so lookups are
        /// case-sensitive.
        /// </summary>
        public SerializableDictionary<string, string> ColorDB { get; set; }
        /// <summary>
        /// Maps a day-part name to its weekly time windows. When a name appears on more than one
        /// DayPart element, only the first element's windows are kept.
        /// </summary>
        public Dictionary<string, List<DayPart>> DayParts { get; private set; }
        public SerializableDictionary<string, string> Localization { get; set; }
        public SerializableDictionary<string, string> CSOUserInterface { get; set; }
        public Dictionary<string, string> EftMedia { get; private set; }
        public Dictionary<string, Dictionary<string, string>> ImageDB { get; private set; }
        /// <summary>
        /// Build does not assign this; it returns whatever a caller has set, or null.
        /// </summary>
        public NumberFormatInfo NumberFormatInfo { get; set; }
        public SerializableDictionary<string, string> SmartRouting { get; set; }
		public SerializableDictionary<string, string> OrderDisplay { get; set; }
		public Dictionary<string, string> Analytics { get; private set; }
		public Dictionary<string, string> StoreDetails { get; set; }
		/// <summary>
		/// Build does not set this; it is only read back by GetNodeId.
		/// </summary>
		public string NodeId { get; set; }

        /// <summary>
        /// Keys keep the case given in the XML, unlike CSOUserInterface, SmartRouting and
        /// OrderDisplay, whose keys are lower-cased.
        /// </summary>
        public Dictionary<string, string> ActiveMode { get; private set; }

        #region IStoreDb

        NumberFormatInfo IStoreDb.NumberFormatInfo
        {
            get { return NumberFormatInfo; }
        }

        string IStoreDb.GetColor(string key)
        {
            // Indexer lookup, so a missing color key throws KeyNotFoundException; callers can test
            // first with ContainsColor.
            return ColorDB[key];
        }

        bool IStoreDb.ContainsColor(string key)
        {
            return ColorDB.ContainsKey(key);
        }

        /// <summary>
        /// Gets the named day part for a supplied time
        /// </summary>
        /// <param name="time">The time to look up</param>
        /// <returns>The day part, or an empty string if none was found</returns>
        public string GetDayPartFor(DateTime time)
        {
            // Flattens every named list into one sequence and takes the first window on the same
            // weekday whose start and end enclose the time, inclusive at both ends. Example: a
            // Monday window 10:30–14:00 matches Monday 14:00:00 but not 14:00:01. Where windows
            // overlap, the result follows the enumeration order of DayParts and its lists. A
            // window whose start is later than its end matches no time.
            var val = (from dp in DayParts
                       from part in dp.Value
                       where part.DayOfWeek == time.DayOfWeek && part.Start <= time.TimeOfDay && part.End >= time.TimeOfDay
                       select part).FirstOrDefault();

            if (val != null)
            {
                return val.Key;
            }
            else
            {
                // Reached when no window on that weekday covered the time.
                LogHelper.Log.WarnFormat("No day part configured for {0}", time, LogEventID.NODAYPARTCONFIGURED);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the specified string from the localization settings
        /// </summary>
        /// <param name="key">The localization setting to retrieve</param>
        /// <returns>The value for the setting</returns>
        public string GetLocalization(string key)
        {
            // A key that is present with a null value is treated as missing, so the default table
            // is consulted.
            if (Localization.ContainsKey(key) && Localization[key] != null)
            {
                return Localization[key];
            }
            else
            {
                // Localization defaults are looked up with the caller's key unchanged.
                return Constants.LocalizationDefaultValues[key];
            }
        }

        /// <summary>
        /// Gets a CSOUserInterface setting from the Store.wide configuration.
        /// </summary>
        /// <param name="key">Name of the setting in CSOUserInterface</param>
        /// <returns>Value of the setting</returns>
        public string GetUIOption(string key)
        {
            // Build stores user-interface keys lower-cased, so the caller's key is lower-cased for
            // the lookup. Whitespace-only values count as unset. Example: GetUIOption("Timeout")
            // finds a parameter written as name="TIMEOUT".
            if (CSOUserInterface != null && CSOUserInterface.ContainsKey(key.ToLowerInvariant()) && !string.IsNullOrWhiteSpace(CSOUserInterface[key.ToLowerInvariant()]))
            {
                return CSOUserInterface[key.ToLowerInvariant()];
            }
            else if (Constants.CSOUserInterfaceDefaultValues.ContainsKey(key))
            {
                // The default table is searched with the key in the caller's case, not
                // lower-cased, so its entries must match the case callers use.
                string defaultValue = Constants.CSOUserInterfaceDefaultValues[key];
                LogHelper.Log.WarnFormat("[EVT] - Configuration key [{0}] not found, using default value [{1}]", key, defaultValue, LogEventID.NODAYPARTCONFIGURED);
                return defaultValue;
            }

            // Null when neither the configuration nor the default table has the key; the bool and
            // int getters treat this as blank.
            return null;
        }

        /// <summary>
        /// Gets the default value for a given StoreDb CSOUserInterface setting.
        /// </summary>
        /// <param name="key">The name of the setting in StoreDb</param>
        private int GetIntDefaultValue(string key)
        {
            // Try to retrieve the value in string format as configured in the Constants.cs
            string defaultValue = Constants.CSOUserInterfaceDefaultValues[key];

            // Try to convert that string to a number.
            int defaultInt = 0;
            // The default table is indexed directly, so a key with no default entry fails before
            // this check. A default that is not an integer stops the caller with an exception.
            if (!Int32.TryParse(defaultValue, out defaultInt))
            {
                throw new Exception(string.Format("Cannot convert default value '{0}' of StoreDb setting '{1}' to a number. Please check this kiosk's configuration.", defaultValue, key));
            }

            return defaultInt;
        }

        /// <summary>
        /// Gets a boolean CSOUserInterface setting from the Store.wide configuration.
        /// </summary>
        /// <param name="key">Name of the setting in CSOUserInterface</param>
        /// <returns>Value of the setting</returns>
        public bool GetBoolUIOption(string key)
        {
            // Already returns the configured value or the default, so result is blank only when
            // both are missing or blank.
            string result = GetUIOption(key);
            // The default is read before anything else; a key without a default entry gives null.
            string defaultValue = Constants.CSOUserInterfaceDefaultValues.ContainsKey(key) ? Constants.CSOUserInterfaceDefaultValues[key] : null;

            if (string.IsNullOrWhiteSpace(result))
            {
                // A blank result gives false instead of throwing, unlike GetIntUIOption.
                LogHelper.Log.WarnFormat("No value or default value was configured for configuration setting '{0}'. Returning false.", key, LogEventID.NODAYPARTCONFIGURED);
                return false;
            }
            else if (result.ToLower() != "true" && result.ToLower() != "false" && !string.IsNullOrEmpty(defaultValue))
            {
                // A configured value other than true or false (any case) is replaced by the
                // default when one exists. Example: a configured "yes" with default "true" returns
                // true. With no default entry, the else branch compares "yes" and returns false.
                return defaultValue.ToLower() == "true";
            }
            else
            {
                // Any text other than "true", in any case, yields false.
                return result.ToLower() == "true";
            }
        }

        /// <summary>
        /// Gets a integer CSOUserInterface setting from the Store.wide configuration.
        /// </summary>
        /// <param name="key">Name of the setting in CSOUserInterface</param>
        /// <returns>Value of the setting</returns>
        public int GetIntUIOption(string key)
        {
            // Blank here means no value and no default, which this getter treats as fatal.
            string valueString = GetUIOption(key);

            if (string.IsNullOrWhiteSpace(valueString))
            {
                string error = string.Format("No value was configured for StoreDb setting '{0}' and no default value was found.", key);
                LogHelper.Log.Error(error, LogEventID.GENERALERROR);
                throw new Exception(error);
            }

            int valueInt = 0;
            // A non-integer value such as "abc" falls back to the default parsed by
            // GetIntDefaultValue, which throws if that default is missing or not numeric. The
            // range check below is skipped on this path.
            if (!Int32.TryParse(valueString, out valueInt))
            {
                LogHelper.Log.WarnFormat("Cannot convert value '{1}' of StoreDb setting '{0}' to a number. Looking up default value.", key, valueString, LogEventID.CONVERSIONFAILURE);
                int defaultInt = GetIntDefaultValue(key);
                string error = string.Format("Cannot convert value '{1}' of StoreDb setting '{0}' to a number. Returning default value of '{2}'.", key, valueString, defaultInt);
                LogHelper.Log.Warn(error, LogEventID.CONVERSIONFAILURE);
                return defaultInt;
            }

            // Check if result is in allowable range.
            if (Constants.CSOUserInterfaceIntMinMax.ContainsKey(key))
            {
                // Item1 is the inclusive minimum and Item2 the inclusive maximum. Keys without an
                // entry in the range table are not range-checked.
                var range = Constants.CSOUserInterfaceIntMinMax[key];
                
                // A null range entry returns the default instead of the parsed value.
                if (range == null)
                {
                    // ERROR: Range was null.
                    LogHelper.Log.ErrorFormat("Min/max range entry for StoreDb setting '{0}' was null! Looking up default value.", key, LogEventID.GENERALERROR);
                    int defaultInt = GetIntDefaultValue(key);
                    string error = string.Format("Min/max range entry for StoreDb setting '{0}' was null! Returning default value of '{1}'.", key, defaultInt);
                    LogHelper.Log.Error(error, LogEventID.GENERALERROR);
                    return defaultInt;
                }

                // Out-of-range values are clamped, not rejected. Example: with range (5, 60), a
                // configured 90 returns 60 and 2 returns 5, while 5 and 60 pass through unchanged.
                if (valueInt < range.Item1)
                {
                    LogHelper.Log.Warn(string.Format("StoreDb setting '{0}' has value '{1}' which is outside the allowable range of {2}-{3}. Using '{2}' instead.", key, valueInt, range.Item1, range.Item2), LogEventID.CONVERSIONFAILURE);
                    return range.Item1;
                }
                else if (valueInt > range.Item2)
                {
                    LogHelper.Log.Warn(string.Format("StoreDb setting '{0}' has value '{1}' which is outside the allowable range of {2}-{3}. Using '{3}' instead.", key, valueInt, range.Item1, range.Item2), LogEventID.CONVERSIONFAILURE);
                    return range.Item2;
                }
            }

            // Also reached when the value came from the default table, so defaults are
            // range-checked the same way.
            return valueInt;
        }

        /// <summary>
        /// Gets the SmartRouting setting from the Store.wide configuration.
        /// </summary>
        public string GetSmartRoutingOption(string key)
        {
            // Lower-cases the key like GetUIOption. Blank configured values fall through to the
            // default table, which is read without first checking that it holds the key.
            if (SmartRouting.ContainsKey(key.ToLowerInvariant()) && !string.IsNullOrWhiteSpace(SmartRouting[key.ToLowerInvariant()]))
            {
                return SmartRouting[key.ToLowerInvariant()];
            }
            else
            {
                string defaultValue = Constants.SmartRoutingDefaultValues[key];
                LogHelper.Log.WarnFormat("[EVT] - Configuration key [{0}] not found, using default value [{1}]", key, defaultValue, LogEventID.NODAYPARTCONFIGURED);
                return defaultValue;
            }
        }
        
        /// <summary>
        /// Gets a boolean SmartRouting setting from the Store.wide configuration.
        /// </summary>
        public bool GetBoolSmartRoutingOption(string key)
        {
            // Unlike GetBoolUIOption, a value that is neither true nor false is not replaced by
            // the default; anything but "true" (any case) gives false.
            string result = GetSmartRoutingOption(key);

            if (string.IsNullOrWhiteSpace(result))
            {
                LogHelper.Log.WarnFormat("No value or default value was configured for configuration setting '{0}'. Returning false.", key, LogEventID.NODAYPARTCONFIGURED);
                return false;
            }
            else
            {
                return result.ToLower() == "true";
            }
        }

        /// <summary>
        /// Gets the default value for a given StoreDb SmartRouting setting.
        /// </summary>
        /// <param name="key">The name of the setting in StoreDb</param>
        private int GetIntSmartRoutingDefaultValue(string key)
        {
            // Try to retrieve the value in string format as configured in the Constants.cs
            string defaultValue = Constants.SmartRoutingDefaultValues[key];

            // Try to convert that string to a number.
            int defaultInt = 0;
            // Same contract as GetIntDefaultValue, but read from the SmartRouting default table.
            if (!Int32.TryParse(defaultValue, out defaultInt))
            {
                throw new Exception(string.Format("Cannot convert default value '{0}' of StoreDb setting '{1}' to a number. Please check this kiosk's configuration.", defaultValue, key));
            }

            return defaultInt;
        }

        /// <summary>
        /// Gets a integer SmartRouting setting from the Store.wide configuration.
        /// </summary>

        public int GetIntSmartRoutingOption(string key)
        {
            // Mirrors GetIntUIOption except that no min/max range is applied; any parsed integer
            // is returned as is.
            string valueString = GetSmartRoutingOption(key);

            if (string.IsNullOrWhiteSpace(valueString))
            {
                string error = string.Format("No value was configured for StoreDb setting '{0}' and no default value was found.", key);
                LogHelper.Log.Error(error, LogEventID.GENERALERROR);
                throw new Exception(error);
            }

            int valueInt = 0;
            if (!Int32.TryParse(valueString, out valueInt))
            {
                LogHelper.Log.WarnFormat("Cannot convert value '{1}' of StoreDb setting '{0}' to a number. Looking up default value.", key, valueString, LogEventID.CONVERSIONFAILURE);
                int defaultInt = GetIntSmartRoutingDefaultValue(key);
                string error = string.Format("Cannot convert value '{1}' of StoreDb setting '{0}' to a number. Returning default value of '{2}'.", key, valueString, defaultInt);
                LogHelper.Log.Warn(error, LogEventID.CONVERSIONFAILURE);
                return defaultInt;
            }
            return valueInt;
        }

        bool IStoreDb.ContainsUIOption(string key)
        {
            // Stored keys are lower-case, so the key is lower-cased before the lookup.
            return CSOUserInterface.ContainsKey(key.ToLowerInvariant());
        }

        /// <summary>
        /// Gets the configured value for an EFT media type
        /// </summary>
        /// <param name="key">The EFT media type</param>
        /// <returns>The configured value for the EFT media corresponding to the key</returns>
        string IStoreDb.GetEftMedia(string key)
        {
            // EFT media keys are stored exactly as in the XML, so this lookup is case-sensitive
            // and throws KeyNotFoundException for an unknown key; ContainsEftMedia can test first.
            return EftMedia[key];
        }

        /// <summary>
        /// Indicates whether or not you can get a config setting for the specified EFT media
        /// </summary>
        /// <param name="key">The EFT media type</param>
        /// <returns>True if a config setting is available for the supplied EFT media type</returns>
        bool IStoreDb.ContainsEftMedia(string key)
        {
            return EftMedia.ContainsKey(key);
        }

        /// <summary>
        /// Indicates if a StoreDb localization setting with the given name is configured.
        /// </summary>
        /// <param name="key">The name of the setting.</param>
        public bool ContainsLocalization(string key)
        {
            // After Build the dictionary always holds the nine localization keys, so this returns
            // true for those whatever their values.
            return (Localization.ContainsKey(key));
        }
        #endregion //IStoreDb

        #region DB Structures

        /// <summary>
        /// Names Build searches for. Section, ColorDB and DayParts are element names.
        /// CSOUserInterface, SmartRouting, OrderDisplay, CSOEftMedia, CSOAnalytics and
        /// CSOActiveMode are compared against a Section's name attribute, and ImageDb is a name
        /// prefix.
        /// </summary>
        public struct Sections
        {
            public const string Section = "Section";
            public const string ColorDB = "ColorDB";
            public const string DayParts = "DayPart";
            public const string CSOUserInterface = "CSO.UserInterface";
            public const string CSOCouponProducts = "CSO.CouponProducts";
            /// <summary>
            /// The part of the section name after this prefix becomes the ImageDB key, e.g.
            /// "ImageDB_Menu" is stored under "Menu".
            /// </summary>
            public const string ImageDb = "ImageDB_";
            public const string CSOEftMedia = "CSO.EFTMedia";
            public const string SmartRouting = "SmartRouting";
            public const string OrderDisplay = "OrderDisplay";
            public const string CSOAnalytics = "CSO.Analytics";
            public const string CSOActiveMode = "CSO.ActiveMode";

        }

        /// <summary>
        /// Child element names. The seven DayPart names map to DayOfWeek values in Build, and the
        /// Localization and StoreDetails names also serve as dictionary keys.
        /// </summary>
        internal struct Elements
        {
            internal const string ColorName = "ColorName";
            internal const string Parameter = "Parameter";
            internal const string Localization = "Localization";
            internal const string DecimalSeparator = "DecimalSeparator";
            internal const string ThousandSeparator = "ThousandSeparator";
            internal const string CurrencySymbol = "CurrencySymbol";
            internal const string CountryId = "CountryId";
            internal const string Language = "Language";
            internal const string Variant = "Variant";
            internal const string CurrencyDecimals = "CurrencyDecimals";
            internal const string CSOGrillScreenLayout = "CSOGrillScreenLayout";
            internal const string TimeFormat = "TimeFormat";
            internal const string DayPartMonday = "DayPartMonday";
            internal const string DayPartTuesday = "DayPartTuesday";
            internal const string DayPartWednesday = "DayPartWednesday";
            internal const string DayPartThursday = "DayPartThursday";
            internal const string DayPartFriday = "DayPartFriday";
            internal const string DayPartSaturday = "DayPartSaturday";
            internal const string DayPartSunday = "DayPartSunday";
			internal const string StoreDetails = "StoreDetails";
			internal const string StoreId = "StoreId";
        }

        /// <summary>
        /// Attribute names are lower-case, and XML names are case-sensitive, so attributes written
        /// as "Name" or "Value" are not found.
        /// </summary>
        internal struct Attributes
        {
            internal const string Name = "name";
            internal const string Value = "value";
            internal const string Start = "start";
            internal const string End = "end";
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Only hands the XML text to the base class; nothing is read until Build is called.
        /// </summary>
        public StoreDb(string xmlData)
            : base(xmlData)
        {
        }

        #endregion

        #region Methods

        public override Db Build()
        {
            // Set when the DayPart catch has already produced a specific message, so the outer
            // catch keeps that message instead of replacing it.
            bool handledError = false;
            // Tracks the section being read so the outer error message can name it.
            var stage = Sections.ColorDB;
            try
            {
                #region ColorDB
                ColorDB = new SerializableDictionary<string, string>();
                // First() throws when no ColorDB element exists. Both that case and a repeated
                // color name end in the outer catch under stage ColorDB.
                foreach (XElement element in _xdoc.Descendants(Sections.ColorDB).First().Descendants(Elements.ColorName))
                {
                    ColorDB.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                }
                #endregion ColorDB

                try
                {
                    #region DayPart
                    stage = Sections.DayParts;
                    DayParts = new Dictionary<string, List<DayPart>>();
                    // Every DayPart element anywhere in the document is read. One without a name
                    // attribute, or with a name already seen, is skipped entirely.
                    foreach (var element in _xdoc.Descendants(Sections.DayParts))
                    {
                        var nameAttr = element.Attribute(Attributes.Name);
                        if (nameAttr != null && !DayParts.ContainsKey(nameAttr.Value))
                        {
                            var list = new List<DayPart>();
                            DayParts.Add(nameAttr.Value, list);
                            // Descendants() walks all nested elements. Those whose local name is
                            // not one of the seven weekday names leave dow null and are ignored.
                            foreach (var dpElement in element.Descendants())
                            {
                                DayOfWeek? dow = null;
                                switch (dpElement.Name.LocalName)
                                {
                                    case Elements.DayPartMonday:
                                        dow = DayOfWeek.Monday;
                                        break;

                                    case Elements.DayPartTuesday:
                                        dow = DayOfWeek.Tuesday;
                                        break;

                                    case Elements.DayPartWednesday:
                                        dow = DayOfWeek.Wednesday;
                                        break;

                                    case Elements.DayPartThursday:
                                        dow = DayOfWeek.Thursday;
                                        break;

                                    case Elements.DayPartFriday:
                                        dow = DayOfWeek.Friday;
                                        break;

                                    case Elements.DayPartSaturday:
                                        dow = DayOfWeek.Saturday;
                                        break;

                                    case Elements.DayPartSunday:
                                        dow = DayOfWeek.Sunday;
                                        break;
                                }

                                // A weekday element missing start or end is skipped silently. One
                                // whose start or end text TimeSpan.Parse rejects throws and aborts
                                // Build. Example: start="10:30" parses as 10 hours 30 minutes.
                                if (dow != null)
                                {
                                    var startAttr = dpElement.Attribute(Attributes.Start);
                                    if (startAttr != null)
                                    {
                                        var endAttr = dpElement.Attribute(Attributes.End);
                                        if (endAttr != null)
                                        {
                                            list.Add(new DayPart(nameAttr.Value, dow.Value, TimeSpan.Parse(startAttr.Value), TimeSpan.Parse(endAttr.Value)));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion DayPart
                }
                catch (Exception ex)
                {
                    // Setting the flag before throwing lets the outer catch see that this message
                    // is already specific.
                    handledError = true;
                    throw new ConfigurationException(string.Format("Could not build StoreDb cache because of an error in section '{0}'. Check if there are invalid DayPart entries.", stage), ex);
                }

                #region Localization
                // The stage keeps this value while store details are read, so a StoreDetails
                // failure is reported as Localization.
                stage = Elements.Localization;
                Localization = new SerializableDictionary<string, string>();
                SetLocalization();
                SetStoreDetails();
                #endregion

                #region CSOUserInterface
                stage = Sections.CSOUserInterface;
                CSOUserInterface = new SerializableDictionary<string, string>();

                // Sections are found anywhere in the document, and only the first Section whose
                // name matches contributes. Parameter names are lower-cased so GetUIOption can
                // match any case. Two names that differ only by case therefore collide and make
                // Add throw.
                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0)
                {
                    var uiElement = _xdoc.Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.CSOUserInterface).ToList();
                    if (uiElement.Count > 0)
                    {
                        foreach (XElement element in uiElement.First().Descendants(Elements.Parameter))
                        {
                            CSOUserInterface.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty).ToLowerInvariant(), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                        }

                    }
                }
                #endregion

                #region SmartRouting
						// This is the last stage Build sets, so failures in the EFT media,
						// analytics, active mode and image sections are reported under this name
						// too.
						stage = Sections.SmartRouting;
						SmartRouting = new SerializableDictionary<string, string>();
						OrderDisplay = new SerializableDictionary<string, string>();

                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0)
                {
                    // Unlike the user-interface section, these two sections are taken only from
                    // the first Configuration element whose type attribute is Store.wide.
                    var smartRouteConfigs = _xdoc.Descendants("Configuration").Where(s => DbUtils.RetrieveAttribute(s, "type", string.Empty) == "Store.wide").ToList();

                    if (smartRouteConfigs.Count > 0)
                    {
                        #region Smart Routing section
                        var smartRoute = smartRouteConfigs.First().Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.SmartRouting).ToList();

                        if (smartRoute.Count > 0)
                        {
                            foreach (XElement element in smartRoute.First().Descendants(Elements.Parameter))
                            {
                                // Lower-cased to match GetSmartRoutingOption; OrderDisplay keys
                                // below are lower-cased the same way.
                                SmartRouting.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty).ToLowerInvariant(), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                            }
                        }
                        #endregion

                        #region Order display section
                        var orderDisplay = smartRouteConfigs.First().Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.OrderDisplay).ToList();

                        if (orderDisplay.Count > 0)
                        {
                            foreach (XElement element in orderDisplay.First().Descendants(Elements.Parameter))
                            {
                                OrderDisplay.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty).ToLowerInvariant(), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                #region EFT Media
                EftMedia = new Dictionary<string, string>();
                // This block and the analytics and active-mode blocks follow the user-interface
                // pattern. They keep parameter names in their original case, so their getters are
                // case-sensitive.
                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0)
                {
                    var eftMediaElement = _xdoc.Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.CSOEftMedia).ToList();
                    if (eftMediaElement.Count > 0)
                    {
                        foreach (XElement element in eftMediaElement.First().Descendants(Elements.Parameter))
                        {
                            EftMedia.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                        }
                    }
                }
                #endregion

                #region Analytics
                Analytics = new Dictionary<string, string>();
                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0)
                {
                    var analyticsElement = _xdoc.Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.CSOAnalytics).ToList();
                    if (analyticsElement.Count > 0)
                    {
                        foreach (XElement element in analyticsElement.First().Descendants(Elements.Parameter))
                        {
                            Analytics.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                        }
                    }
                }
                #endregion
                #region ActiveMode
                ActiveMode = new Dictionary<string, string>();
                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0)
                {
                    var activeModeElement = _xdoc.Descendants(Sections.Section).Where(s => DbUtils.RetrieveAttribute(s, Attributes.Name, string.Empty) == Sections.CSOActiveMode).ToList();
                    if (activeModeElement.Count > 0)
                    {
                        foreach(XElement element in activeModeElement.First().Descendants(Elements.Parameter))
                        {
                            ActiveMode.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(element, Attributes.Value, string.Empty));
                        }
                    }
                }
                #endregion

                #region ImageDB
                // The XPath runs from the document root: Document, then Configurations, then the
                // Store.wide Configuration, then Section elements whose name starts with the image
                // prefix. Image sections placed anywhere else are not read.
                IEnumerable<XElement> imageDbElements = _xdoc.XPathSelectElements("Document/Configurations/Configuration[@type='Store.wide']/Section[starts-with(@" + Attributes.Name + ",'" + Sections.ImageDb + "')]");

                if (imageDbElements != null)
                {
                    ImageDB = new Dictionary<string, Dictionary<string, string>>();

                    foreach (XElement imageDbSection in imageDbElements)
                    {
                        Dictionary<string, string> subSectionDictionary = new Dictionary<string, string>();
                        // The key is the section name with the prefix removed; two sections with
                        // the same suffix make Add throw.
                        ImageDB.Add(imageDbSection.Attribute(Attributes.Name).Value.Substring(Sections.ImageDb.Length), subSectionDictionary);

                        var parameterElements = imageDbSection.Descendants(Elements.Parameter);

                        if (parameterElements != null)
                        {
                            foreach (XElement element in parameterElements)
                            {
                                // Parameters are stored per image section with their names
                                // unchanged; a repeated name within one section throws.
                                subSectionDictionary.Add(DbUtils.RetrieveAttribute(element, Attributes.Name, ""), DbUtils.RetrieveAttribute(element, Attributes.Value, ""));
                            }
                        }
                    }
                }
                #endregion

                // Clears the parsed XML once every dictionary is filled. A second Build call would
                // find no ColorDB element and fail, so Build works only once per instance.
                _xdoc.Root.RemoveAll();
            }
            catch (Exception ex)
            {
                // Keeps the DayPart message. Any other failure gets a generic message that names
                // the current stage.
                if (handledError)
                {
                    throw new ConfigurationException(ex.Message, ex);
                }
                throw new ConfigurationException(string.Format("Could not build StoreDb cache because of an error in section '{0}'. Check that there are no duplicate entries.", stage), ex);
            }

            return this;
        }

        private void SetLocalization()
        {
            // Each required value uses Single(), which throws unless exactly one such element
            // exists under the Localization elements. The value stored is the element's text.
            Localization.Add(Elements.DecimalSeparator, _xdoc.Descendants(Elements.Localization).Descendants(Elements.DecimalSeparator).Single().Value);
            Localization.Add(Elements.ThousandSeparator, _xdoc.Descendants(Elements.Localization).Descendants(Elements.ThousandSeparator).Single().Value);
            Localization.Add(Elements.CurrencySymbol, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencySymbol).Single().Value);
            Localization.Add(Elements.CountryId, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CountryId).Single().Value);
            Localization.Add(Elements.Language, _xdoc.Descendants(Elements.Localization).Descendants(Elements.Language).Single().Value);
            // Variant and CSOGrillScreenLayout are read through DbUtils.RetrieveElement with the
            // fallback arguments empty and "Full". Their Single() call requires exactly one
            // Localization element.
            Localization.Add(Elements.Variant, DbUtils.RetrieveElement(_xdoc.Descendants(Elements.Localization).Single(), Elements.Variant, string.Empty));
            Localization.Add(Elements.CurrencyDecimals, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencyDecimals).Single().Value);
            Localization.Add(Elements.CSOGrillScreenLayout, DbUtils.RetrieveElement(_xdoc.Descendants(Elements.Localization).Single(), Elements.CSOGrillScreenLayout, "Full"));
            Localization.Add(Elements.TimeFormat, _xdoc.Descendants(Elements.Localization).Descendants(Elements.TimeFormat).Single().Value);
        }

		string IStoreDb.GetStoreDetail(string key)
		{
			// As in GetLocalization, a key that is present with a null value falls back to the
			// defaults.
			if (StoreDetails.ContainsKey(key) && StoreDetails[key] != null)
			{
				return StoreDetails[key];
			}
			else
			{
				return Constants.StoreDetailDefaultValues[key];
			}
		}

		private void SetStoreDetails()
			{
                StoreDetails = new Dictionary<string, string>();
				// StoreId is the only store detail read, and it must appear exactly once under the
				// StoreDetails elements.
				StoreDetails.Add(Elements.StoreId, _xdoc.Descendants(Elements.StoreDetails).Descendants(Elements.StoreId).Single().Value);
			}

		/// <summary>
		/// Gets the specified string from the analytics settings
		/// </summary>
		/// <param name="key">The analytics setting to retrieve</param>
		/// <returns>The value for the setting</returns>
		string IStoreDb.GetAnalytics(string key, bool defaultValue = false)
		{
			// Passing true for defaultValue ignores the configured value and returns the default;
			// otherwise the default is used only when the key is absent. Example: a configured
			// "on" returns "on" when defaultValue is false, and the default entry when it is true.
			if (!Analytics.ContainsKey(key) || defaultValue)
			{
				return Constants.CSOAnalyticsDefaultValues[key];
			}
			else
			{
				return Analytics[key];
			}
		}

		public string GetNodeId()
		{
			// Returns whatever was assigned to NodeId, since Build leaves it untouched.
			return NodeId;
		}

        string IStoreDb.GetActiveMode(string key)
        {
            // Only absence triggers the default; a key that is present returns its value even when
            // that value is empty.
            if (!ActiveMode.ContainsKey(key))
            {
                return Constants.CSOActiveModeDefaultValues[key];
            }
            else
            {
                return ActiveMode[key];
            }
        }

        #endregion
    }
}
