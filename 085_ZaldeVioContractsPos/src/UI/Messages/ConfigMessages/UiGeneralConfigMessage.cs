/*
 * Holds the general UI settings for one POS node as a single message, sent under the
 * "GeneralConfig" sub-topic that the constructor passes to UiMessageBase along with the node name
 * and POS id. It groups the settings objects for the screens, panel indicator, numpad, sales
 * panel, message areas, crew panels, dialogs, outage, mobile recall, keypad and the Lanrarel
 * screen, plus a table of translation keys. The constructor creates most of these members as new
 * default instances, so a newly built message already has settings objects in place before the
 * sender fills in values.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.UI.Models.Configs;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.TitleBar;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Numpad;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.PanelIndicator;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.MessageAreas;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.DoubleCrew;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.MobileRecall;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.Outage;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.LanrarelScreen;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ConfigMessages
{
    [Serializable]
    public class UiGeneralConfigMessage : UiMessageBase
    {
        /// <summary>
        /// Fixed sub-topic passed to the base constructor for every instance. It differs from the
        /// sub-topics of the other messages, such as "PanelIndicator" and "PosState".
        /// </summary>
        public const String SubTopic = "GeneralConfig";

        /// <summary>
        /// Each nested object gets its own new instance, so two new messages share no settings
        /// objects unless a caller assigns the same reference to both.
        /// </summary>
        public UiGeneralConfigMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
            Screen = new UiScreenConfig();
            PanelIndicator = new UiPanelIndicatorConfig();
            Numpad = new UiNumpadConfig();
            SalesPanel = new UiSalesPanelConfig();
            SaleMessageArea = new UiSaleMessageAreaConfig();
            PromotionMessageArea = new UiPromotionMessageAreaConfig();
            DynamicCrewPanel = new UiDynamicCrewPanelConfig();
            DoubleCrew = new UiDoubleCrewConfig();
            DoubleCrewCarImage = new UiDoubleCrewCarImageConfig();

            MessageDialog = new UiMessageDialogConfig();
            ButtonPickListDialog = new UiButtonPickListDialogConfig();
            PickListDialog = new UiPickListDialogConfig();
            PrintPreviewDialog = new UiPrintPreviewDialogConfig();
            DetailDialog = new UiDetailDialogConfig();

            Outage = new UiOutageConfig();

            MobileRecall = new UiMobileRecallConfig();
            Keypad = new UiKeypadConfig();

            // Starts empty. Add throws on a duplicate key, while the indexer overwrites the
            // existing value.
            TranslationKeys = new Dictionary<string, string>();

            Lanrarel = new UiLanrarelConfig();
        }

        /// <summary>
        /// The constructor does not set this, so it defaults to false, and CurrencyColor starts
        /// null.
        /// </summary>
        public bool ShowCursor { get; set; }

        public string CurrencyColor { get; set; }

        public UiScreenConfig Screen { get; set; }

        public UiPanelIndicatorConfig PanelIndicator { get; set; }

        public UiNumpadConfig Numpad { get; set; }

        public UiSalesPanelConfig SalesPanel { get; set; }

        public UiSaleMessageAreaConfig SaleMessageArea { get; set; }

        public UiPromotionMessageAreaConfig PromotionMessageArea { get; set; }

        public UiDynamicCrewPanelConfig DynamicCrewPanel { get; set; }

        public UiDoubleCrewConfig DoubleCrew { get; set; }

        public UiDoubleCrewCarImageConfig DoubleCrewCarImage { get; set; }

        public UiMessageDialogConfig MessageDialog { get; set; }

        public UiButtonPickListDialogConfig ButtonPickListDialog { get; set; }

        public UiPickListDialogConfig PickListDialog { get; set; }

        public UiPrintPreviewDialogConfig PrintPreviewDialog { get; set; }

        public UiDetailDialogConfig DetailDialog { get; set; }

        public UiTitleBarConfig TitleBar { get; set; }

        public UiOutageConfig Outage { get; set; }

        public UiMobileRecallConfig MobileRecall { get; set; }

        public UiKeypadConfig Keypad { get; set; }

        public Dictionary<string, string> TranslationKeys { get; set; }

        public UiLanrarelConfig Lanrarel { get; set; }
    }
}
