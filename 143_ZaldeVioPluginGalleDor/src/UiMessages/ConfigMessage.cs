/*
 * Builds the "Config" UI message by flattening plugin configuration and grill state into plain
 * properties the UI can read. The constructor reads each setting's Value from Config, copies mode
 * flags and segment validity from GalleDorState, turns Color settings into HTML color strings, and
 * resolves sound-file settings to media URLs through IHttpMediaDb. Every value is captured once at
 * construction, so later configuration or state changes need a new message.
 */
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Plugin.GalleDor.Model;
using ZaldeVio.Plugin.GalleDor.Config;
using System.Drawing;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class ConfigMessage : LanrarelMessageBase
    {
        public int Cols { get; set; }
        public int Rows { get; set; }
        public bool IsClamshellEnabled { get; set; }
        public bool Manual { get; set; }
        public int TimeToWarningStateAlert { get; set; }
        public int TimeToAlarmStateAlert { get; set; }
        public int TimeToBeepBeforeAlert { get; set; }
        public string BeepBeforeAlert { get; set; }
        public I18NTexts Texts { get; set; }
        public bool HasValidSegments { get; set; }
        public bool SemiAutomatic { get; set; }
        public bool EnableCellBackColorOnFirstOrder { get; set; }
        public string BeepOnNewOrder { get; set; }
        public string BeepOnNewOrderFile { get; set; }
        public bool AutomationEnabled { get; set; }
        public bool DisplayOnlyNumbersInOrder { get; set; }
        public int NumberOfDigitsInOrderNumber { get; set; }
        public string UseRecallerId {get; set;}
        public string Name { get; set; }
        public bool EnableGalleDorOperatingControl { get; set; }
        public string LanrarelRequireAckBackColor { get; set; }
        public string PlatenHighlightColor { get; set; }
        public bool EnablePlatenHighlight { get; set; }
        public int TimeBeforePlatenHighlight { get; set; } 
        public string PlatenMisconfigurationColor { get; set; }
        public bool EnableAutoServe { get; set; }
        public int AutoServeDelayTime { get; set; }

        public ConfigMessage(string nodeName, GalleDorState state, Config.Config config, IHttpMediaDb mediaDb, I18NTexts i18NTexts)
            : base(nodeName, "Config")
        {
            // Name repeats the node name that the base constructor also stores in NodeName.
            Name = nodeName;

            // The grid follows the configured platen columns and rows only in clamshell mode,
            // which is matched after upper-casing, so "Clamshell" also matches; any other mode
            // gives a single 1×1 cell.
            if (config.ProteinOperationMode.Value.ToUpper() == "CLAMSHELL")
            {
                Cols = config.GrillPlatenCols.Value;
                Rows = config.GrillPlatenRows.Value;
            }
            else
            {
                Cols = 1; 
                Rows = 1;
            }
            IsClamshellEnabled = state.IsClamshellEnabled;
            Manual = state.Manual;
            TimeToWarningStateAlert = config.TimeToWarningStateAlert.Value;
            TimeToAlarmStateAlert = config.TimeToAlarmStateAlert.Value;
            TimeToBeepBeforeAlert = config.TimeToBeepBeforeAlert.Value;
            HasValidSegments = state.GrillPanel.HasValidSegments;
            SemiAutomatic = state.SemiAutomatic;
            EnableCellBackColorOnFirstOrder = config.EnableCellBackColorOnFirstOrder.Value;
            // BeepOnNewOrder passes through as the raw setting value, while the matching sound
            // file is turned into a URL further down.
            BeepOnNewOrder = config.BeepOnNewOrder.Value;
            AutomationEnabled = config.AutomationEnabled.Value;
            DisplayOnlyNumbersInOrder = config.DisplayOnlyNumbersInOrder.Value;
            NumberOfDigitsInOrderNumber = config.NumberOfDigitsInOrderNumber.Value;
            UseRecallerId = config.UseRecallerId.Value;
            EnableGalleDorOperatingControl = config.EnableGalleDorOperatingControl.Value;
            // ColorTranslator.ToHtml gives a named color's name, such as "Red", or "#RRGGBB" for
            // any other color, so (255,128,0) becomes "#FF8000"; alpha is dropped.
            LanrarelRequireAckBackColor = ColorTranslator.ToHtml(config.LanrarelRequireAckBackColor.Value);
            TimeBeforePlatenHighlight = config.TimeBeforePlatenHighlight.Value;
            EnablePlatenHighlight = config.EnablePlatenHighlight.Value;
            PlatenHighlightColor = ColorTranslator.ToHtml(config.PlatenHighlightColor.Value);
            PlatenMisconfigurationColor =  ColorTranslator.ToHtml(config.PlatenMisconfigurationColor.Value);
            EnableAutoServe = config.EnableAutoServe.Value;
            AutoServeDelayTime = config.AutoServeDelayTime.Value;

            // Each sound URL is resolved only when the setting's raw string is non-blank;
            // otherwise BeepOnNewOrderFile, and below it BeepBeforeAlert, stays null.
            if (!string.IsNullOrWhiteSpace(config.BeepOnNewOrderFile.ValueString))
            {
                BeepOnNewOrderFile = mediaDb.GetMediaUrl(config.BeepOnNewOrderFile.Value, string.Empty).ToString();
            }

            if (!string.IsNullOrWhiteSpace(config.BeepBeforeAlert.ValueString))
            {
                BeepBeforeAlert = mediaDb.GetMediaUrl(config.BeepBeforeAlert.Value, string.Empty).ToString();
            }
            Texts = i18NTexts;
        }
    }
}
