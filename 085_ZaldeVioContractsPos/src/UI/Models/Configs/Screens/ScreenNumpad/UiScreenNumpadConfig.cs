/*
 * Lays out the on-screen numpad: a currency color, display text for the active and inactive
 * states, and twelve keys. The keys are the digits 0 to 9 plus clear and enter, and each is a
 * UiScreenNumpadButtonConfig that pairs the Button look with a ScreenNumpadCommand. The
 * constructor creates every key and both display settings, so only CurrencyColor starts null.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenNumpad
{
    [Serializable]
    public class UiScreenNumpadConfig
    {
        public UiScreenNumpadConfig()
        {
            Display = new TextContainerConfig();
            DisplayInactive = new TextContainerConfig();

            // Each key gets its own instance. What a key does comes from its Command, not from
            // which property holds it.
            Button1 = new UiScreenNumpadButtonConfig();
            Button2 = new UiScreenNumpadButtonConfig();
            Button3 = new UiScreenNumpadButtonConfig();
            Button4 = new UiScreenNumpadButtonConfig();
            Button5 = new UiScreenNumpadButtonConfig();
            Button6 = new UiScreenNumpadButtonConfig();
            Button7 = new UiScreenNumpadButtonConfig();
            Button8 = new UiScreenNumpadButtonConfig();
            Button9 = new UiScreenNumpadButtonConfig();
            Button0 = new UiScreenNumpadButtonConfig();
            ButtonClear = new UiScreenNumpadButtonConfig();
            ButtonEnter = new UiScreenNumpadButtonConfig();
        }

        /// <summary>
        /// This is separate from UiGeneralConfigMessage.CurrencyColor, so each one must be set on
        /// its own.
        /// </summary>
        public string CurrencyColor { get; set; }

        public TextContainerConfig Display { get; set; }

        public TextContainerConfig DisplayInactive { get; set; }

        public UiScreenNumpadButtonConfig Button1 { get; set; }

        public UiScreenNumpadButtonConfig Button2 { get; set; }

        public UiScreenNumpadButtonConfig Button3 { get; set; }

        public UiScreenNumpadButtonConfig Button4 { get; set; }

        public UiScreenNumpadButtonConfig Button5 { get; set; }

        public UiScreenNumpadButtonConfig Button6 { get; set; }

        public UiScreenNumpadButtonConfig Button7 { get; set; }

        public UiScreenNumpadButtonConfig Button8 { get; set; }

        public UiScreenNumpadButtonConfig Button9 { get; set; }

        public UiScreenNumpadButtonConfig Button0 { get; set; }

        public UiScreenNumpadButtonConfig ButtonClear { get; set; }

        public UiScreenNumpadButtonConfig ButtonEnter { get; set; }
    }
}
