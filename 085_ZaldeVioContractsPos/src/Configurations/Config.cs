/*
 * Collects the POS-wide settings under one holder keyed "Pos". These are scalar parameters for
 * locale, cursor visibility, POS number, main screen, screen size, keypad digit limit and currency
 * display on tender, plus one nested section per screen area, dialog and feature. The constructor
 * is the only place the fields are filled, since they are readonly. It builds each parameter from
 * a key and a description and gives most of them a default value. Nested sections are created with
 * their own key and description, and the title bar section also has its colour defaults adjusted
 * here after construction.
 */
using ZaldeVio.Contracts.Pos.Configurations.Sections;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Dialogs;
using ZaldeVio.Contracts.Pos.Configurations.Sections.KeyPad;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Numpad;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.Lanrarel;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.DoubleCrew;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.MessageAreas;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.MessageAreas.Sale;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.MobileRecall;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.Outage;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.PanelIndicator;
using ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.SalesPanel;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Pos.Configurations
{
    /// <summary>
    /// Configuration parameters and sections of the POS
    /// </summary>
    public class Config : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the Locale of the pos, ex: pt-BR
        /// </summary>
        public readonly StringParameter Locale;
        /// <summary>
        /// Defines wheter or not the mouse cursor is shown
        /// </summary>
        public readonly BooleanParameter ShowCursor;
        /// <summary>
        /// Defines the Pos Id: 1 is Pos0001 etc. 
        /// Important for display purpose and to generate channels to
        /// intercommunicate between the screens of this specific pos.
        /// </summary>
        public readonly IntParameter PosId;
        /// <summary>
        /// Defines which is the main screen between 1 and 2
        /// </summary>
        public readonly IntParameter MainScreenNumber;
        /// <summary>
        /// The vertical screen resolution
        /// </summary>
        public readonly IntParameter Height;
        /// <summary>
        /// The horizontal screen resolution
        /// </summary>
        public readonly IntParameter Width;
        /// <summary>
        /// This parameter defines the maximum number of digits that can be typed on the numeric keypad
        /// </summary>
        public readonly IntParameter KeypadDigitLimit;
        /// <summary>
        /// This parameter defines the whether or not to display the currency symbol out of decimals on tender amount 
        /// </summary>
        public readonly BooleanParameter ShowCurrencySymbolOnTender;
        /// <summary>
        /// Defines the type which will be used to paint the currency Indicator.
        /// </summary>
        public readonly ColorParameter CurrencyColor;
        /// <summary>
        /// Each nested section below is created in the constructor under the key given as its first
        /// argument. That key can differ from the field name, as with DonationSection (key
        /// "Donation") and LanrarelSection (key "Lanrarel").
        /// </summary>
        public readonly TitleBarSection TitleBar;
        public readonly ScreenSection Screen;
        public readonly PanelIndicatorSection PanelIndicator;
        public readonly NumpadSection Numpad;
        public readonly KeyPadSection KeyPad;
        public readonly SalesPanelSection SalesPanel;
        public readonly SaleMessageAreaSection SaleMessageArea;
        public readonly PromotionMessageAreaSection PromotionMessageArea;
        public readonly DynamicCrewPanelSection DynamicCrewPanel;
        public readonly DoubleCrewSection DoubleCrew;
        public readonly DoubleCrewCarImageSection DoubleCrewCarImage;
        public readonly MessageDialogSection MessageDialog;
        public readonly ButtonPickListDialogSection ButtonPickListDialog;
        public readonly PickListDialogSection PickListDialog;
        public readonly PrintPreviewDialogSection PrintPreviewDialog;
        public readonly DetailDialogSection DetailDialog;
        public readonly OutageSection Outage;
        public readonly MobileRecallSection MobileRecall;
        public readonly DonationSection DonationSection;
        public readonly LanrarelSection LanrarelSection;

        /// <summary>
        /// Passes the key "Pos" and a description to ConfigurationSectionHolder. Every readonly
        /// field must be assigned in this constructor, because C# lets a readonly field be set only
        /// during construction.
        /// </summary>
        public Config()
            : base("Pos", "POS Configurations")
        {
            // Defaults to "en-US"; the value is meant to be a culture name of that form.
            Locale = new StringParameter(
                "Locale",
                "Define the plugin Localization, sets it with a culture info like \"en-US\"")
            {
                DefaultValue = "en-US"
            };

            // The cursor is hidden by default.
            ShowCursor = new BooleanParameter(
                "ShowCursor",
                "Define if the cursou must be shown or not")
            {
                DefaultValue = false
            };

            // PosId is the only scalar parameter here without a DefaultValue. The description asks
            // for the bare number, so POS0001 is entered as 1.
            PosId = new IntParameter(
                "PosId",
                "The POS' number, e.g POS0001 this must be 1");

            // The default picks screen 2. The 1-or-2 range from the field comment is not set as a
            // constraint on this parameter.
            MainScreenNumber = new IntParameter(
                "MainScreenNumber",
                "Defines the main screen number")
            {
                DefaultValue = 2
            };

            // The defaults give an 800 x 600 pixel screen (Width 800, Height 600).
            Height = new IntParameter(
               "Height",
               "Defines the screen vertical resolution in pixels")
            {
                DefaultValue = 600
            };
            Width = new IntParameter(
               "Width",
               "Defines the screen horizontal resolution in pixels")
            {
                DefaultValue = 800
            };

            // By default at most 8 digits can be typed on the numeric keypad.
            KeypadDigitLimit = new IntParameter(
                "KeypadDigitLimit",
                "This parameter defines the maximum number of digits that can be typed on the numeric keypad")
            {
                DefaultValue = 8
            };

            // This key and "currencyColor" below begin with a lower-case letter, unlike the other
            // keys in this class, so they do not match their field names letter for letter. Symbol
            // display is off by default.
            ShowCurrencySymbolOnTender = new BooleanParameter(
                   "showCurrencySymbolOnTender",
                   "Enables/Disables the display of currency symbols. ")
            {
                DefaultValue = false
            };


            // The default is given as a System.Drawing.Color value, red, whereas the title bar
            // colours below are set through their string form.
            CurrencyColor = new ColorParameter(
                "currencyColor",
                "Sets the color for the currency indicator text.")
            {
                DefaultValue = System.Drawing.Color.Red
            };

            // Nested object initializers assign into the Text, FontColor and BackgroundColor
            // objects the section already holds rather than creating new ones, so those objects
            // must be non-null after the TitleBarSection constructor runs. The title bar defaults
            // to orange text on black.
            TitleBar = new TitleBarSection("TitleBar", "Title bar")
            {
                Text = { FontColor = { DefaultValueString = "ORANGE" }, BackgroundColor = { DefaultValueString = "BLACK" } }
            };

            // Per its description, this one section configures both the button screens and the
            // floating screen.
            Screen = new ScreenSection("Screen", "Configurations to ButtonScreens and FloatingScreen");

            PanelIndicator = new PanelIndicatorSection("PanelIndicator", "Panel Indicator parameters");

            Numpad = new NumpadSection("Numpad", "Numpad Pop-up");

            KeyPad = new KeyPadSection("KeyPad", "KeyPad");

            SalesPanel = new SalesPanelSection("SalesPanel", "Sales Panel parameters");

            // There are two separate message areas: one for sale messages such as reminders and
            // one for promotional offers.
            SaleMessageArea = new SaleMessageAreaSection("SaleMessageArea", "The message area like Smart Reminder");
            PromotionMessageArea = new PromotionMessageAreaSection("PromotionMessageArea", "The message area like Offers");

            DynamicCrewPanel = new DynamicCrewPanelSection("DynamicCrewPanel", "Defines the dynamic crew panel configuration");
            DoubleCrew = new DoubleCrewSection("DoubleCrew", "Defines the double crew panel configuration");
            // DoubleCrewCarImage reuses the double crew description text but is a separate section
            // with its own key.
            DoubleCrewCarImage = new DoubleCrewCarImageSection("DoubleCrewCarImage", "Defines the double crew panel configuration");

            // The dialog sections below, and the outage, mobile recall, donation and Lanrarel
            // sections, are given an empty description.
            MessageDialog = new MessageDialogSection("MessageDialog", "");
            ButtonPickListDialog = new ButtonPickListDialogSection("ButtonPickListDialog", "");
            PickListDialog = new PickListDialogSection("PickListDialog", "");
            PrintPreviewDialog = new PrintPreviewDialogSection("PrintPreviewDialog", "");
            DetailDialog = new DetailDialogSection("DetailDialog", "");

            Outage = new OutageSection("Outage", "");

            MobileRecall = new MobileRecallSection("MobileRecall", "");

            DonationSection = new DonationSection("Donation", "");

            LanrarelSection = new LanrarelSection("Lanrarel", "");
        }

    }
}
