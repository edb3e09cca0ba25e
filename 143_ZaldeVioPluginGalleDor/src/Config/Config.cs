using System.Collections.Generic;
using System.Drawing;
using ZaldeVio.Plugin.GalleDor.Enum;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.GalleDor.Config
{
    /// <summary>
    /// GalleDor configuration holder.
    /// </summary>
    public class Config : ConfigurationSectionHolder
    {
        /// <summary>
        /// Configuration for the DraviDex Cell Sequence.
        /// </summary>
        public StringParameter GrillCellSequence;

        /// <summary>
        /// Configuraion for the Manual Mode.
        /// </summary>
        public BooleanParameter ManualMode;

        /// <summary>
        /// Configuration for the GalleDor Control Mode.
        /// </summary>
        public StringParameter ProteinOperationMode;

        /// <summary>
        /// Gets columns of the grill cells.
        /// </summary>
        public IntParameter GrillCellCols;

        /// <summary>
        /// Gets rows of the grill cells.
        /// </summary>
        public IntParameter GrillCellRows;

        /// <summary>
        /// Gets columns of the grill platens.
        /// </summary>
        public IntParameter GrillPlatenCols;

        /// <summary>
        /// Gets rows of the grill platens.
        /// </summary>
        public IntParameter GrillPlatenRows;

        /// <summary>
        /// Configures how new proteins will placed. It can be first or in sequence.
        /// </summary>
        public StringParameter ProteinPlacementPosition;

        /// <summary>
        /// Configures the time to warning state
        /// </summary>
        public IntParameter TimeToWarningStateAlert;

        /// <summary>
        /// Configures the time to alarm state
        /// </summary>
        public IntParameter TimeToAlarmStateAlert;

        /// <summary>
        /// Configures the time to beep before alert
        /// </summary>
        public IntParameter TimeToBeepBeforeAlert;

        /// <summary>
        /// Configures the beep to play before alert
        /// </summary>
        public StringParameter BeepBeforeAlert;

        /// <summary>
        /// Configures the MonitorManager language.
        /// </summary>
        public StringParameter Language;

        /// <summary>
        /// Defines if reserved proteins must be reserved for cheese or holding
        /// </summary>
        public StringParameter ManualRoutingMode;

        /// <summary>
        /// Defines if the new domain based solution will be used
        /// </summary>
        public readonly BooleanParameter SegmentationEnabled = new BooleanParameter("SegmentationEnabled", "Defines if the DraviDex Monitors must follow the segmentation rule")
        {
            DefaultValue = false
        };

        /// <summary>
        /// Defines if the cell backgrounds should be colored on the first order received on GalleDor in automatic mode
        /// </summary>
        public BooleanParameter EnableCellBackColorOnFirstOrder;

        /// <summary>
        /// Defines if on first order placed the grill panel should emit a beep sound
        /// </summary>
        public StringParameter BeepOnNewOrder;

        /// <summary>
        /// Defines the beep sound file for beepOnNewOrder action
        /// </summary>
        public StringParameter BeepOnNewOrderFile;

        /// <summary>
        /// Indicates if automation adjustments should be applied in GalleDor
        /// </summary>
        public BooleanParameter AutomationEnabled;

        /// <summary>
        /// Indicates if only numbers must be displayed in Order Summary sent to GalleDor
        /// </summary>
        public readonly BooleanParameter DisplayOnlyNumbersInOrder
          = new BooleanParameter("DisplayOnlyNumbersInOrder", "Display Only Numbers In Order Summary Sent To GalleDor")
          {
              DefaultValue = false
          };

        /// <summary>
        /// Indicates how many digits are in the order number that is send in the Order Summary to GalleDor
        /// </summary>
        public readonly IntParameter NumberOfDigitsInOrderNumber
          = new IntParameter("NumberOfDigitsInOrderNumber", "Number Of Digits In Order Number That Is In The Order Summary Sent To GalleDor")
          {
              DefaultValue = 2
          };

        /// <summary>
        /// Indicates whether the register id shown in the grill monitor will be from the POS or the Recaller
        /// </summary>
        public readonly StringParameter UseRecallerId
          = new StringParameter("UseRecallerId", "Define if the register Id will be from the Pos Source or the recaller")
          {
              DefaultValue = "HOT"
          };

        /// <summary>
        /// Enables or disables the Monitor Operating Control functionality.
        /// </summary>
        public readonly BooleanParameter EnableGalleDorOperatingControl
          = new BooleanParameter("EnableGalleDorOperatingControl", "Enables or disables the Monitor Operating Control functionality.")
          {
              DefaultValue = false
          };

        /// <summary>
        /// Configures whether the GalleDor will accept Global Serve commands
        /// </summary>
        public BooleanParameter AcceptGlobalServe;

        /// <summary>
        /// Configures which name ALRIDEX and DraviDex monitor will show for the product. <see cref="ProductNameType" />
        /// </summary>
        public readonly IntParameter ProductNameType
          = new IntParameter("ProductNameType", "Defines which name ALRIDEX and DraviDex monitor will show for the product")
          {
              DefaultValue = (int)ProductNameTypeEnum.DTName
          };

        /// <summary>
        /// Defines how the next platen will be selected to protein. It can be sequential, or first according to platen priority configuration.
        /// </summary>
        public readonly StringParameter PlatenSelectionOrder
            = new StringParameter("PlatenSelectionOrder", "Defines whether the next platen should be chosen sequentially, or the first according to platen priority")
            {
                DefaultValue = "SEQUENTIAL",
                AllowedValues = new List<string> { "SEQUENTIAL", "FIRST" }
            };

        /// <summary>
        /// A string to configure the priority of the platens that will be used, e.g: "1,2,3,4,5".
        /// </summary>
        public StringParameter PlatenPriority;

        /// <summary>
        /// Indicates whether GalleDor will delay or not when the monitor is in ORDER_PANE mode and is empty.
        /// </summary>
        public readonly BooleanParameter EnableDelaySingleProtein
            = new BooleanParameter("EnableDelaySingleProtein", "Indicates whether GalleDor will wait or not for other proteins to arrive when monitor is empty")
            {
                DefaultValue = false
            };

        /// <summary>
        /// Defines the method of cooking for the different protein types.
        /// </summary>
        public readonly ListSectionHolder<CookingMethodSection> CookingMethods
          = new ListSectionHolder<CookingMethodSection>("CookingMethods", "Defines the method of cooking for the different protein types.");

        /// <summary>
        /// Delay time which indicates how long the GalleDor will hold a single protein when the monitor is in LOAD_PLATEN mode and is empty to wait for more prtoteins to arrive.
        /// </summary>
        public readonly IntParameter DelaySingleProteinTime
            = new IntParameter("DelaySingleProteinTime", "Delay time which indicates how long the GalleDor will hold a single protein when the monitor is empty to wait for more prtoteins to arrive")
            {
                DefaultValue = 10,
                MinValue = 1,
                MaxValue = 999,
            };

        /// <summary>
        /// The maximum number of orders that can be skipped in the GalleDor to find a better fit for a platen.
        /// </summary>
        public readonly IntParameter MaxNumberOfOrdersToSkip
            = new IntParameter("MaxNumberOfOrdersToSkip", "The maximum number of orders that can be skipped in the GalleDor to find a better fit for a platen")
            {
                DefaultValue = 5,
                MinValue = 0,
                MaxValue = 9999
            };

        /// <summary>
        /// The background color used to highlight expired tasks that must be acknowledged.
        /// </summary>
        public readonly ColorParameter LanrarelRequireAckBackColor
            = new ColorParameter("LanrarelRequireAckBackColor", "The background color a grill cell when a task expires and it is required to acknowledge.")
            {
                DefaultValue = Color.Yellow
            };

        /// <summary>
        /// Whether the platen header will be highlighted before an action is to occur
        /// </summary>
        public readonly BooleanParameter EnablePlatenHighlight
            = new BooleanParameter("EnablePlatenHighlight", "Whether the platen header will be highlighted before an action is to occur.")
            {
                DefaultValue = false
            };

        /// <summary>
        /// Time before an action is about to start to highlight it
        /// </summary>
        public readonly IntParameter TimeBeforePlatenHighlight
            = new IntParameter("TimeBeforePlatenHighlight", "Configures how many seconds before the action to higlight the platen header.")
            {
                DefaultValue = 10,
                MinValue = 1,
                MaxValue = 9999
            };

        /// <summary>
        /// Color used to highlight the platen, when closing to alarm it can be detected.
        /// </summary>
        public readonly ColorParameter PlatenHighlightColor
            = new ColorParameter("PlatenHighlightColor", "Configures the color that will be used to highlight the platen header.")
            {
                DefaultValue = Color.Yellow
            };

        /// <summary>
        /// Color used to indicate that the platen or some protein are not assigned.
        /// </summary>
        public readonly ColorParameter PlatenMisconfigurationColor
            = new ColorParameter("PlatenMisconfigurationColor", "Configures the color that will be used to indicate that the platen has an error in its protein assignment.")
            {
                DefaultValue = Color.Yellow
            };

        /// <summary>
        /// Configures whether the auto-serve behavior is enabled or not.
        /// </summary>
        public readonly BooleanParameter EnableAutoServe
            = new BooleanParameter("EnableAutoServe", "Configure whether protein will be automatically served once the cooking process is completed.")
            {
                DefaultValue = false
            };

        /// <summary>
        /// Configures the delay time in seconds to stop the protein after a configurable delay in the grill when its cooking process is completed.
        /// </summary>
        public readonly IntParameter AutoServeDelayTime
            = new IntParameter("AutoServeDelayTime", "Configures how long it will take for the protein to be automatically stopped after the cooking process has finished.")
            {
                DefaultValue = 10,
                MinValue = 0,
                MaxValue = 9999
            };

        /// <summary>
        /// ConstructConfig
        /// </summary>
        public Config()
          : base("GalleDorConfig", "GalleDor plugin configuration")
        {
            // GrillCellSequence gets no default here, so a value is only present when the
            // configuration supplies one; the parameter description says the plugin works out a
            // default and rejects invalid values elsewhere.
            this.GrillCellSequence
              = new StringParameter("GrillCellSequence", "Define how grill panel must how the new orders, whether in automatic mode. ps: the plugins knows how to calculate the default value and avoid invalid values");
            // ManualMode defaults to true, so a monitor with no setting starts in manual mode, and
            // the automatic-mode options such as EnableCellBackColorOnFirstOrder and
            // BeepOnNewOrder only matter once this is set to false.
            this.ManualMode
              = new BooleanParameter(
                "ManualMode",
                "Define whether the monitor must work in manual mode")
                {
                    DefaultValue = true
                };

            // ProteinOperationMode has no AllowedValues list, so any string is accepted at load
            // time; "ORDER_PANE" is the default, and the EnableDelaySingleProtein and
            // DelaySingleProteinTime descriptions refer to both ORDER_PANE and LOAD_PLATEN.
            this.ProteinOperationMode
              = new StringParameter(
                "ProteinOperationMode",
                "The mode the GalleDor will operate with.")
                {
                    DefaultValue = "ORDER_PANE"
                };

            // The grid sizes below all have MinValue 1 and no MaxValue, so a zero or negative
            // count is rejected while any positive size is accepted. With the defaults the cell
            // grid is 3 by 3, or nine cells.
            this.GrillCellCols
              = new IntParameter("GrillCellCols", "Number of cols on monitor")
                {
                    DefaultValue = 3,
                    MinValue = 1
                };

            // Rows and columns are separate settings, so the cell count is their product; for
            // example 3 rows by 4 columns gives twelve cells.
            this.GrillCellRows
              = new IntParameter("GrillCellRows", "Number of rows on monitor")
                {
                    DefaultValue = 3,
                    MinValue = 1
                };

            // With the defaults the platen layout is 3 columns by 1 row, or three platens side by
            // side.
            this.GrillPlatenCols
              = new IntParameter("GrillPlatenCols", "Number of platens on monitor")
                {
                    DefaultValue = 3,
                    MinValue = 1
                };

            // GrillPlatenRows reuses the same description text as GrillPlatenCols, so only the
            // parameter name tells the two apart in a configuration tool.
            this.GrillPlatenRows
              = new IntParameter("GrillPlatenRows", "Number of platens on monitor")
                {
                    DefaultValue = 1,
                    MinValue = 1
                };

            // Only "FIRST" and "SEQUENCE" are accepted, and the default "FIRST" puts a new protein
            // in the first free cell rather than the next one in the sequence.
            this.ProteinPlacementPosition
              = new StringParameter("ProteinPlacementPosition", "Define if the next protein to start will go in the sequence or the first free cell")
              {
                  DefaultValue = "FIRST",
                  AllowedValues = new List<string> { "FIRST", "SEQUENCE" }
              };

            // The three alert timings below have MinValue 0 and no default or maximum, so zero is
            // a legal value and no ordering between warning, alarm and beep times is enforced
            // here.
            this.TimeToWarningStateAlert
              = new IntParameter("TimeToWarningStateAlert", "Time to set alert to warning state")
              {
                  MinValue = 0
              };

            // TimeToAlarmStateAlert is not checked against TimeToWarningStateAlert here, so
            // nothing in this class stops an alarm time that is earlier than the warning time.
            this.TimeToAlarmStateAlert
              = new IntParameter("TimeToAlarmStateAlert", "Time to set alert to alarm state")
              {
                  MinValue = 0
              };

            // TimeToBeepBeforeAlert is validated only as non-negative; how it is measured against
            // the alert times is left to the code that reads it.
            this.TimeToBeepBeforeAlert
              = new IntParameter("TimeToBeepBeforeAlert", "Time to beep before alert")
              {
                  MinValue = 0
              };

            // BeepBeforeAlert holds a sound file name and has no default.
            this.BeepBeforeAlert
              = new StringParameter("BeepBeforeAlert", "The file that will be played for beep");

            // Language defaults to an empty string rather than to a named language.
            this.Language
              = new StringParameter("Language", "The i18n language")
              {
                  DefaultValue = ""
              };

            // ManualRoutingMode has no AllowedValues, so any string is accepted at load time; the
            // description names a semi-automatic and a manual choice, and the default is "MANUAL".
            this.ManualRoutingMode
              = new StringParameter("ManualRoutingMode", "Define if reserved cells will be automatically filled with proteins (semi-automatic), or the crew needs to put it manually in the reserved areas (manual)")
              {
                  DefaultValue = "MANUAL"
              };

            // This colouring applies only in automatic mode, which means ManualMode is false, and
            // it is off by default.
            this.EnableCellBackColorOnFirstOrder
              = new BooleanParameter("EnableCellBackColorOnFirstOrder", "This enables background color change in grill when first order is placed in the grill in automatic mode")
              {
                  DefaultValue = false
              };

            // BeepOnNewOrder is a string with no AllowedValues, and its default "NEVER" turns the
            // new-order beep off; BeepOnNewOrderFile sets the sound that is played.
            this.BeepOnNewOrder
              = new StringParameter("BeepOnNewOrder", "Defines, for automatic mode if it will beep when the first order is placed in the grill or never")
              {
                  DefaultValue = "NEVER"
              };

            // BeepOnNewOrderFile has no default, so no sound file is set unless the configuration
            // provides one.
            this.BeepOnNewOrderFile
              = new StringParameter("BeepOnNewOrderFile", "Defines, the beep sound file for beepOnNewOrder action");

            // When AutomationEnabled is true, display adjustments such as removing the blink and
            // clock are applied; it is off by default.
            this.AutomationEnabled
              = new BooleanParameter("AutomationEnabled", "If true, automation adjustments should be applied in GalleDor ex: blink and clock are removed")
              {
                  DefaultValue = false
              };

            // Global Serve commands are refused unless this is turned on.
            this.AcceptGlobalServe
              = new BooleanParameter("AcceptGlobalServe", "Configures whether the GalleDor will accept Global Serve commands")
              {
                  DefaultValue = false
              };

            // PlatenPriority is a comma-separated list of platen numbers such as "1,2,3,4,5", and
            // it defaults to empty. It is paired with PlatenSelectionOrder "FIRST", which takes
            // the first platen by this priority; the list is not parsed or validated here.
            this.PlatenPriority
              = new StringParameter("PlatenPriority", "Configure the priority in which the platens will be used, e.g: \"1,2,3,4,5\".")
              {
                  DefaultValue = string.Empty
              };
        }
    }
}
