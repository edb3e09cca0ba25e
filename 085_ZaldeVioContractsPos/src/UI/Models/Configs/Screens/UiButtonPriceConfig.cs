/*
 * Styles the price on a button with a Price text setting and a PriceSymbol string. The class has
 * no constructor, so both are null on a new instance.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens
{
    [Serializable]
    public class UiButtonPriceConfig
    {
        public TextContainerConfig Price { get; set; }

        public string PriceSymbol { get; set; }
    }
}
