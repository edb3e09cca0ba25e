/*
 * Declares the SmartRouting plugin's configuration tree as a set of ConfigurationSectionHolder
 * classes. The root Config builds every parameter and nested section in its constructor, giving
 * each a key string, a description and usually a default, so readers get settings through its
 * fields. MonitorConfig, PlatenConfigSection and PlatenSegment nest monitors, their platens and
 * platen segments. The small one-parameter classes near the end are the element types of the list
 * sections. Some parameters also carry allowed-value lists or numeric bounds that constrain what
 * may be configured.
 */
using System;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.SmartRouting
{
    /// <summary>
    /// Root section whose key is "SmartRouting". Every member is created in the constructor, so all
    /// fields are non-null once construction finishes.
    /// </summary>
    public class Config : ConfigurationSectionHolder
    {
        #region Publics
        public readonly TableLocatorConfig TableLocator;
        /// <summary>
        /// Each element is a MonitorConfig, so every entry carries its own side, platen list and
        /// cell settings.
        /// </summary>
        public readonly ListSectionHolder<MonitorConfig> DraviDexConfig;
        public readonly ListSectionHolder<PodBlackList> PodBlackList;
        public readonly ListSectionHolder<PodBlockList> PodBlockList;
        /// <summary>
        /// Each element maps a POS node name to separate route modes for Lanrarel and Regular
        /// products.
        /// </summary>
        public readonly ListSectionHolder<PosRouteOrdersList> PosRouteOrdersList;
        /// <summary>
        /// This and the next two lists hold PodData, PosGroup and FamilyGroup elements, whose own
        /// section keys are IgnoredPodList, IgnoredPosGroups and IgnoredFamilyGroups rather than
        /// the class names.
        /// </summary>
        public readonly ListSectionHolder<PodData> BypassReleaseTimerByPod;
        public readonly ListSectionHolder<PosGroup> BypassReleaseTimerByPosGroups;
        public readonly ListSectionHolder<FamilyGroup> BypassReleaseTimerByFamilyGroups;
        /// <summary>
        /// Each KsGroup names an expo group and lists the POS or FOE services that belong to it.
        /// </summary>
        public readonly ListSectionHolder<KsGroup> KsGroups;
        public readonly BooleanParameter RemoveAlertOnlyOnBump;
        public readonly BooleanParameter GalleDorPluginEnable;
        /// <summary>
        /// Queue ids are plain strings with an empty default; the descriptions use the empty value
        /// to mean that the monitor is absent.
        /// </summary>
        public readonly StringParameter LanrarelDressQueue;
        public readonly StringParameter LanrarelExpoQueue;
        public readonly StringParameter UhcAlertQueue;
        /// <summary>
        /// A plain integer with a default of 10; the unit is not stated here.
        /// </summary>
        public readonly IntParameter TimeToChangeAlridexCellColor;
        public readonly StringParameter RouteOrders;
        public readonly BooleanParameter ShowGrillOnExpo;
        public readonly TimeSpanParameter TimeToKeepOrders;
        /// <summary>
        /// Free-form string: unlike RouteOrders, no allowed-values list is attached, so any text is
        /// accepted.
        /// </summary>
        public readonly StringParameter RoutingMode;
        public readonly BooleanParameter DisplayOnlyNumbersInOrder;
        public readonly IntParameter NumberOfDigitsInOrderNumber;
        public readonly BooleanParameter ShowLanrarelTakeOutOnOrb;
        public readonly BooleanParameter SegmentationEnabled;
        /// <summary>
        /// Also unconstrained; only the default "ALL" is fixed here.
        /// </summary>
        public readonly StringParameter ApplySmartRoutingForOrders;
        public readonly BooleanParameter AcceptGlobalServeOnDressMonitor;
        public readonly BooleanParameter PersistCookTimeAdjustments;
        public readonly BooleanParameter EnableDiscardLocalProteinAdjustments;
        public readonly StringParameter TriggerDressMonitorRouting;
        /// <summary>
        /// List of CookingMethodSection entries that pair a protein type with a cooking method.
        /// </summary>
        public readonly ListSectionHolder<CookingMethodSection> CookingMethods;
        public readonly BooleanParameter EnableDtOrdersOnLanrarelExpo;
        public readonly BooleanParameter PersistProteinAssignment;
        public readonly StringParameter TableServiceOrdersToDisplayOnORB;
        #endregion

        #region Constructors
        /// <summary>
        /// Order of construction has no dependencies between parameters; each field is simply
        /// assigned once.
        /// </summary>
        public Config()
            : base("SmartRouting", "SmartRouting related parameters")
        {
            TableLocator = new TableLocatorConfig();

            // This and most other list sections start with an empty DefaultElements list, so the
            // default configuration contains no entries.
            DraviDexConfig = new ListSectionHolder<MonitorConfig>("DraviDexConfig", "Monitor Config") { DefaultElements = new System.Collections.Generic.List<MonitorConfig>() };

            PodBlackList = new ListSectionHolder<PodBlackList>("PodBlackList", "Types of Pod that is in the black list") { DefaultElements = new System.Collections.Generic.List<PodBlackList>() };

            PodBlockList = new ListSectionHolder<PodBlockList>("PodBlockList", "Types of Pod that is in the block list for DraviDex") { DefaultElements = new System.Collections.Generic.List<PodBlockList>() };

            // Unlike most list sections, no DefaultElements list is set here.
            PosRouteOrdersList = new ListSectionHolder<PosRouteOrdersList>("PosRouteOrdersList", "List of Pos Route Orders");

            BypassReleaseTimerByPod = new ListSectionHolder<PodData>("BypassReleaseTimerByPod", "POD types from which the incoming order might bypass the release timer of an item")
                { DefaultElements = new System.Collections.Generic.List<PodData>() };

            BypassReleaseTimerByPosGroups = new ListSectionHolder<PosGroup>("BypassReleaseTimerByPosGroups", "POS Group categories from which the incoming order might bypass the release timer of an item") { DefaultElements = new System.Collections.Generic.List<PosGroup>() };

            BypassReleaseTimerByFamilyGroups = new ListSectionHolder<FamilyGroup>("BypassReleaseTimerByFamilyGroups", "FamilyGroups from which the incoming order might bypass the release timer of an item") { DefaultElements = new System.Collections.Generic.List<FamilyGroup>() };

            KsGroups = new ListSectionHolder<KsGroup>("KsGroups", "This section defines a list of expedition monitor groups available") { DefaultElements = new System.Collections.Generic.List<KsGroup>() };

            RemoveAlertOnlyOnBump = new BooleanParameter("RemoveAlertOnlyOnBump", "Remove Alert Only on  Bump")
            {
                DefaultValue = false
            };

            GalleDorPluginEnable = new BooleanParameter("GalleDorPluginEnable", "GalleDor Plugin is available")
            {
                DefaultValue = true
            };

            LanrarelDressQueue = new StringParameter("LanrarelDressQueue", "Production queue id of the LANRAREL Dress (empty when there is no LANRAREL Dress monitor)")
            {
                DefaultValue = ""
            };

            LanrarelExpoQueue = new StringParameter("LanrarelExpoQueue", "Production queue id of the LANRAREL Expo (empty when there is no LANRAREL Expo monitor)")
            {
                DefaultValue = ""
            };

            UhcAlertQueue = new StringParameter("UhcAlertQueue", "Production queue id of the UHC Alert (empty when there is no UHC Alert monitor)")
            {
                DefaultValue = ""
            };

            TimeToChangeAlridexCellColor = new IntParameter("TimeToChangeAlridexCellColor", "Time to Change Alridex Cell Color")
            {
                DefaultValue = 10
            };

            // Restricted to three allowed values; the default "ONPAID" is one of them.
            RouteOrders = new StringParameter("RouteOrders", "Route Orders") { DefaultValue = "ONPAID", AllowedValues = new System.Collections.Generic.List<string>() { "AFTERTOTAL", "AFTERSTORE", "ONPAID" } };

            ShowGrillOnExpo = new BooleanParameter("ShowGrillOnExpo", "Show Grill Instructions On Expo Monitor")
            {
                DefaultValue = true
            };

            // Default of two hours, built with TimeSpan.FromHours(2).
            TimeToKeepOrders = new TimeSpanParameter("TimeToKeepOrders", "Time used to remove old orders from SmartRouting")
            {
                DefaultValue = TimeSpan.FromHours(2)
            };

            RoutingMode = new StringParameter("RoutingMode", "Routing Mode")
            {
                DefaultValue = "load_balance"
            };

            DisplayOnlyNumbersInOrder = new BooleanParameter("DisplayOnlyNumbersInOrder", "Display Only Numbers In Order Summary Sent To GalleDor")
            {
                DefaultValue = false
            };

            // Paired with DisplayOnlyNumbersInOrder; the default keeps 2 digits of the order
            // number.
            NumberOfDigitsInOrderNumber = new IntParameter("NumberOfDigitsInOrderNumber", "Number Of Digits In Order Number That Is In The Order Summary Sent To GalleDor")
            {
                DefaultValue = 2
            };

            ShowLanrarelTakeOutOnOrb = new BooleanParameter("ShowLanrarelTakeOutOnOrb", "Show LANRAREL take-out orders on ORB")
            {
                DefaultValue = false
            };

            SegmentationEnabled = new BooleanParameter("SegmentationEnabled", "Defines if the DraviDex Monitors must follow the segmentation rule")
            {
                DefaultValue = false
            };

            ApplySmartRoutingForOrders = new StringParameter("ApplySmartRoutingForOrders", "Defines if all the orders will be routed by SmartRouting or only CYTs")
            {
                DefaultValue = "ALL",
            };

            AcceptGlobalServeOnDressMonitor = new BooleanParameter("AcceptGlobalServeOnDressMonitor", "Configures whether the LANRAREL Dress/Prep Monitor will accept Global Serve commands")
            {
                DefaultValue = false
            };

            PersistCookTimeAdjustments = new BooleanParameter("PersistCookTimeAdjustments", "Allow the configuration of the persistence of the cook time adjustments.")
            {
                DefaultValue = false
            };

            EnableDiscardLocalProteinAdjustments = new BooleanParameter("EnableDiscardLocalProteinAdjustments", "Configures whether local adjustments of a protein should be discarded when the cook time and/or task times of that protein, in the new RFM package is different from the last RFM package.")
            {
                DefaultValue = false
            };

            // Allowed values come from TriggerDressMonitorRoutingValues.All, and the default
            // LastProteinStarted is one of those two values.
            TriggerDressMonitorRouting = new StringParameter("TriggerDressMonitorRouting", "Configures if the start of the first protein or " +
                "last protein with the highest overall cook time will trigger the routing to the Dress/Prep monitor ")
                { DefaultValue = TriggerDressMonitorRoutingValues.LastProteinStarted, 
                    AllowedValues = TriggerDressMonitorRoutingValues.All };

            // No DefaultElements list is set for this section either.
            CookingMethods = new ListSectionHolder<CookingMethodSection>("CookingMethods", "Defines the method of cooking for the different protein types.");

            EnableDtOrdersOnLanrarelExpo = new BooleanParameter("EnableDtOrdersOnLanrarelExpo", "Enables or disables DT Orders on LANRAREL Expo")
            {
                DefaultValue = false
            };

            PersistProteinAssignment = new BooleanParameter("PersistProteinAssignment", "Configures whether changes in the protein assignment made in the GalleDor will be persisted across business days.")
            {
                DefaultValue = false
            };

            // The key string starts with a lower-case letter, unlike the field name; the field
            // name itself plays no part in the key.
            TableServiceOrdersToDisplayOnORB = new StringParameter("tableServiceOrdersToDisplayOnORB", "List of order status that corresponds to the configuration of status to be displayed on ORB columns") { DefaultValue = "" };
        }
        #endregion

        #region Internals
        /// <summary>
        /// Defines allowed values used for configurations of the plugin.
        /// </summary>
        internal struct TriggerDressMonitorRoutingValues
        {
            #region Internals
            /// <summary>
            /// These constants are the exact strings TriggerDressMonitorRouting accepts.
            /// </summary>
            internal const string FirstProteinStarted = "FIRST_PROTEIN_STARTED";
            internal const string LastProteinStarted = "LAST_PROTEIN_STARTED";
            #endregion

            /// <summary>
            /// Backing cache for All: the first read builds the two-value list and stores it here,
            /// and later reads return the same instance.
            /// </summary>
            private static System.Collections.Generic.List<string> _list;
            /// <summary>
            /// Returns all available values.
            /// </summary>
            internal static System.Collections.Generic.IEnumerable<string> All => _list ?? (_list =
                    new System.Collections.Generic.List<string>
                    {
                        FirstProteinStarted,
                        LastProteinStarted
                    });
        }
        #endregion
    }

    /// <summary>
    /// Child section held by Config.TableLocator; it is disabled by default.
    /// </summary>
    public class TableLocatorConfig : ConfigurationSectionHolder
    {
        public readonly BooleanParameter IsEnabled;
        public readonly StringParameter Template;

        public TableLocatorConfig() : base("TableLocatorConfig", "Table Locator Configuration")
        {
            IsEnabled = new BooleanParameter("IsEnabled", "Defines if table locator is enabled")
            {
                DefaultValue = false
            };

            // The default template is a bracketed token sequence.
            Template = new StringParameter("Template", "Defines the table locator template")
            {
                DefaultValue = "[ORDERTYPE][TAG][-][TABLE]"
            };
        }
    }

    /// <summary>
    /// Element type of DraviDexConfig; its section key is "Monitor Configuration", with a space.
    /// </summary>
    public class MonitorConfig : ConfigurationSectionHolder
    {
        public readonly StringParameter Side;
        /// <summary>
        /// Not readonly, unlike the other members of this class, so the list instance can be
        /// reassigned after construction.
        /// </summary>
        public ListSectionHolder<PlatenConfigSection> Platens;
        public readonly StringParameter UseRecallerId;
        public readonly BooleanParameter AcceptGlobalServe;
        public readonly BooleanParameter IsClamshellMode;
        /// <summary>
        /// Defaults to 0 cells.
        /// </summary>
        public readonly IntParameter CellCount;
        public readonly StringParameter PlatenPriority;
        /// <summary>
        /// Bounded to 0 through 9999 with a default of 5.
        /// </summary>
        public readonly IntParameter MaxNumberOfOrdersToSkip;

        public MonitorConfig() : base("Monitor Configuration", "Monitor Configuration")
        {
            Side = new StringParameter("Side", "Monitor Side")
            {
                DefaultValue = "side1"
            };

            Platens = new ListSectionHolder<PlatenConfigSection>("Platens", "The list of platens");

            // Plain string with default "HOT"; no allowed-values list is attached.
            UseRecallerId = new StringParameter("UseRecallerId", "Define if the register Id will be from the Pos Source or the recaller")
            {
                DefaultValue = "HOT"
            };

            AcceptGlobalServe = new BooleanParameter("AcceptGlobalServe", "Configures whether the GalleDor will accept Global Serve commands")
            {
                DefaultValue = false
            };

            IsClamshellMode = new BooleanParameter("MonitorIsInClamshellMode", "Indicates whether this galledor runs in clamshell mode")
            {
                DefaultValue = false
            };

            CellCount = new IntParameter("CellCount", "Number of cells")
            {
                DefaultValue = 0
            };

            // Empty by default, so no platen ordering is configured unless it is set.
            PlatenPriority = new StringParameter("PlatenPriority", "The priority of the underlying platens") { DefaultValue = string.Empty };

            MaxNumberOfOrdersToSkip = new IntParameter("MaxNumberOfOrdersToSkip", "The maximum number of orders that can be skipped in the GalleDor to find a better fit for a platen")
            {
                DefaultValue = 5,
                MinValue = 0,
                MaxValue = 9999
            };
        }
    }

    /// <summary>
    /// Element type of Config.CookingMethods; ProteinType defaults to empty and CookingMethod
    /// defaults to "TRADITIONAL".
    /// </summary>
    public class CookingMethodSection : ConfigurationSectionHolder
    {
        public StringParameter ProteinType;
        public StringParameter CookingMethod;

        public CookingMethodSection() : base("CookingMethodSection", "The protein cooking method configuration.")
        {
            ProteinType = new StringParameter("ProteinType", "The type of the protein.") { DefaultValue = string.Empty };
            CookingMethod = new StringParameter("CookingMethod", "The method of the cooking.") { DefaultValue = "TRADITIONAL" };
        }
    }

    /// <summary>
    /// Element type of PlatenConfigSection.PlatenSegments; both parameters are created by field
    /// initializers, and Name has no default value set.
    /// </summary>
    public class PlatenSegment : ConfigurationSectionHolder
    {
        public readonly StringParameter Name = new StringParameter("Name", "The segment name");
        /// <summary>
        /// For example, "3,1,2" would use cell 3 first, then 1, then 2, because order follows the
        /// list rather than the numbers.
        /// </summary>
        public StringParameter Cells = new StringParameter("Cells", "The cells that define this segment separated by comma, e.g: \"1,2,3,4\". The plugin will follow the order of the cells, e.g: 1,2,3, in this case the cell 1 will be used first, then the cell 2 and finally the cell 3.");

        public PlatenSegment() : base("PlatenSegment", "Galledor segment configuration")
        {
        }
    }

    /// <summary>
    /// One platen of a monitor, keyed by the integer PlatenKey, which has no default value set.
    /// </summary>
    public class PlatenConfigSection : ConfigurationSectionHolder
    {
        public IntParameter PlatenKey;
        public BooleanParameter IsEnabled;
        public BooleanParameter IsClamshellCooking;
        public StringParameter PlatenName;
        public IntParameter PlatenRows;
        public IntParameter PlatenColumns;
        public StringParameter PlatenCellSequence;
        public StringParameter ProteinAssignment;
        /// <summary>
        /// None of these fields are readonly, so each may be reassigned after construction.
        /// </summary>
        public ListSectionHolder<PlatenSegment> PlatenSegments;
        public PlatenConfigSection() : base("PlatenConfigSection", "GalleDor Platen configuration")
        {
            PlatenKey = new IntParameter("PlatenKey", "Indicates the code of the platen");

            IsEnabled = new BooleanParameter("IsEnabled", "Indicates whether the platen is enabled or not") { DefaultValue = true };

            IsClamshellCooking = new BooleanParameter("IsClamshellCooking", "Indicates whether the platen operates with traditional or clamshell cooking method") { DefaultValue = false };

            PlatenName = new StringParameter("PlatenName", "The platen name") { DefaultValue = string.Empty };

            // Rows and columns are each bounded to 0 through 4, with a default of 3. That gives at
            // most 4 × 4 = 16 cells per platen and 3 × 3 = 9 by default.
            PlatenRows = new IntParameter("PlatenRows", "The platen rows number")
            {
                DefaultValue = 3,
                MinValue = 0,
                MaxValue = 4
            };

            PlatenColumns = new IntParameter("PlatenColumns", "The platen columns number")
            {
                DefaultValue = 3,
                MinValue = 0,
                MaxValue = 4
            };

            // Empty by default; no format is enforced at this level.
            PlatenCellSequence = new StringParameter("PlatenCellSequence", "Configures the sequences that will be used for the cells inside a platen.")
            {
                DefaultValue = string.Empty
            };

            // Empty by default, so no protein types are listed for the platen unless configured.
            ProteinAssignment = new StringParameter("ProteinAssignment", "Configure the protein types that can be placed in platen ") { DefaultValue = string.Empty };

            // No DefaultElements list is set for this section.
            PlatenSegments = new ListSectionHolder<PlatenSegment>("PlatenSegments", "Configures the segmentation for a platen when the monitor is operating in clamshell mode.");
        }
    }

    /// <summary>
    /// Element type of Config.PodBlackList, holding a single pod name.
    /// </summary>
    public class PodBlackList : ConfigurationSectionHolder
    {
        public readonly StringParameter PodName = new StringParameter("PodName", "Pod Name that is in the black list");

        public PodBlackList() : base("PodBlackList", "Types of Pod that is in the black list")
        {
        }
    }

    /// <summary>
    /// Element type of Config.PodBlockList; its shape matches PodBlackList, but it is a separate
    /// section with its own key.
    /// </summary>
    public class PodBlockList : ConfigurationSectionHolder
    {
        public readonly StringParameter PodName = new StringParameter("PodName", "Pod Name that is in the block list");

        public PodBlockList() : base("PodBlockList", "Types of Pod that are in the block list for DraviDex")
        {
        }
    }


    /// <summary>
    /// Element type of Config.PosRouteOrdersList. None of its three strings has a default value or
    /// an allowed-values list, although the descriptions name the same three modes as RouteOrders.
    /// </summary>
    public class PosRouteOrdersList : ConfigurationSectionHolder
    {
        public readonly StringParameter NodeName = new StringParameter("NodeName", "Pos Node Name");
        public readonly StringParameter Lanrarel = new StringParameter("Lanrarel", "Route mode for Lanrarel products: ONPAID, AFTERTOTAL or AFTERSTORE");
        public readonly StringParameter Regular = new StringParameter("Regular", "Route mode for Regular products: ONPAID, AFTERTOTAL or AFTERSTORE");

        public PosRouteOrdersList() : base("PosRouteOrdersList", "List of Pos Route Orders")
        {
        }
    }


    /// <summary>
    /// Element type of Config.BypassReleaseTimerByPod, even though its section key is
    /// "IgnoredPodList".
    /// </summary>
    public class PodData : ConfigurationSectionHolder
    {
        public readonly StringParameter PodName = new StringParameter("PodName", "POD Name that is in the ignored dress/prep time list");

        public PodData() : base("IgnoredPodList", "List of PODs in cases the dress/prep time is not considered")
        {
        }
    }

    /// <summary>
    /// Element type of KsGroup.PosNames; its section key is "MonitorGroup".
    /// </summary>
    public class PosData : ConfigurationSectionHolder
    {
        public readonly StringParameter PosName = new StringParameter("PosName", "Represents a service id number for a POS Service or FOE Service whose items will be displayed");

        public PosData() : base("MonitorGroup", "Represents a service id number for a POS Service or FOE Service whose items will be displayed")
        {
        }
    }

    /// <summary>
    /// Element type of Config.BypassReleaseTimerByPosGroups.
    /// </summary>
    public class PosGroup : ConfigurationSectionHolder
    {
        public readonly StringParameter PosName = new StringParameter("PosName", "POS Name that is in the ignored dress/prep time list");

        public PosGroup() : base("IgnoredPosGroups", "Group of POSs in cases the dress/prep time is not considered")
        {
        }
    }

    /// <summary>
    /// Element type of Config.BypassReleaseTimerByFamilyGroups, holding one product family name.
    /// </summary>
    public class FamilyGroup : ConfigurationSectionHolder
    {
        public readonly StringParameter ProductFamilyName = new StringParameter("ProductFamilyName", "ProductFamily Name that is in the ignored dress/prep time list");

        public FamilyGroup() : base("IgnoredFamilyGroups", "Group of product families in cases the dress/prep time is not considered")
        {
        }
    }

    /// <summary>
    /// Element type of Config.KsGroups; both members are built by field initializers, and the
    /// constructor only passes the section key.
    /// </summary>
    public class KsGroup : ConfigurationSectionHolder
    {
        public readonly ListSectionHolder<PosData> PosNames = new ListSectionHolder<PosData>("PosNames", "List of POS or FOE services");
        public readonly StringParameter ExpoGroupName = new StringParameter("ExpoGroupName", "Name of the Expo Monitor group");

        public KsGroup() : base("KsGroup", "Name of the expedition monitor groups")
        {
        }
    }
}
