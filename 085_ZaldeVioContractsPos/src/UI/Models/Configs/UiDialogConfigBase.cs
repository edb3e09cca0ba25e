/*
 * Serializable base settings for a dialog's look: header image, background colour and background
 * image, all held as strings.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs
{
    [Serializable]
    public class UiDialogConfigBase
    {
        public string HeaderImage { get; set; }

        public string BackgroundColor { get; set; }

        public string BackgroundImage { get; set; }
    }
}
