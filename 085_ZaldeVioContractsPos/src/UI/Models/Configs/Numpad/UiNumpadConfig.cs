/*
 * Lays out the pop-up numpad: a header image, a background image, a display text, a message text
 * and thirteen keys. The keys are the digits 0 to 9 plus back, clear and enter, and each is a
 * UiNumpadButtonConfig that pairs the Button look with a NumpadCommand. The constructor creates
 * every key and both text settings, so only the two image strings start null.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Numpad
{
    [Serializable]
    public class UiNumpadConfig
    {
        public UiNumpadConfig()
        {
            Display = new TextContainerConfig();
            Message = new TextContainerConfig();

            // Each key gets its own instance. A key's action comes from its Command value, not
            // from the property that holds it, so the config can bind Button5 to any
            // NumpadCommand.
            Button0 = new UiNumpadButtonConfig();
            Button1 = new UiNumpadButtonConfig();
            Button2 = new UiNumpadButtonConfig();
            Button3 = new UiNumpadButtonConfig();
            Button4 = new UiNumpadButtonConfig();
            Button5 = new UiNumpadButtonConfig();
            Button6 = new UiNumpadButtonConfig();
            Button7 = new UiNumpadButtonConfig();
            Button8 = new UiNumpadButtonConfig();
            Button9 = new UiNumpadButtonConfig();

            // Unlike UiScreenNumpadConfig, this numpad has a ButtonBack key, so the two configs do
            // not have the same set of keys.
            ButtonBack = new UiNumpadButtonConfig();
            ButtonClear = new UiNumpadButtonConfig();
            ButtonEnter = new UiNumpadButtonConfig();
        }

        public string HeaderImage { get; set; }

        public string BackgroundImage { get; set; }

        public TextContainerConfig Display { get; set; }

        public TextContainerConfig Message { get; set; }

        public UiNumpadButtonConfig Button0 { get; set; }

        public UiNumpadButtonConfig Button1 { get; set; }

        public UiNumpadButtonConfig Button2 { get; set; }

        public UiNumpadButtonConfig Button3 { get; set; }

        public UiNumpadButtonConfig Button4 { get; set; }

        public UiNumpadButtonConfig Button5 { get; set; }

        public UiNumpadButtonConfig Button6 { get; set; }

        public UiNumpadButtonConfig Button7 { get; set; }

        public UiNumpadButtonConfig Button8 { get; set; }

        public UiNumpadButtonConfig Button9 { get; set; }

        public UiNumpadButtonConfig ButtonBack { get; set; }

        public UiNumpadButtonConfig ButtonClear { get; set; }

        public UiNumpadButtonConfig ButtonEnter { get; set; }
    }
}
