/*
 * Serializable look of the ManagerAuth keyboard: three colour strings for background, buttons and
 * font, plus a shared Font model.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs
{
    [Serializable]
    public class UiKeypadConfig
    {
        public string ManagerAuthKeyboardBkgColor { get; set; }

        public string ManagerAuthKeyboardButtonsBkgColor { get; set; }

        public string ManagerAuthKeyboardFontColor { get; set; }

        public Font ManagerAuthKeyboardFont { get; set; }
    }
}
