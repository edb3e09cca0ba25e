/*
 * Holds screen numpad settings and converts them into the core ScreenNumpad model, with four
 * corner displays and an optional currency symbol. An empty string leaves the matching display
 * unset. The bottom-right value display is always created, carrying the format, the decimal places
 * and a maximum length chosen by format.
 */
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad;

namespace ZaldeVio.Drivers.Pos.Ui.Screen
{
    public class ScreenNumPad
    {
        public bool OnCore { get; set; }
        public TextContainerType NumpadFormat { get; set; }
        public int DecimalPlaces { get; set; }
        public string Text { get; set; }
        public string TextTopLeft { get; set; }
        public string TextBottomLeft { get; set; }
        public string TextTopRigth { get; set; }
        public string Value { get; set; }
        public string CurrencySymbol { get; set; }

        public ScreenNumpad ToCoreScreenNumpad()
        {
            var result = new ScreenNumpad();

            // Text takes priority over TextTopLeft. With Text "Qty" and TextTopLeft "Item" the top
            // left shows "Qty"; with Text empty it shows "Item". A null value is not equal to
            // string.Empty, so null still creates a display.
            if (TextTopLeft != string.Empty || Text != string.Empty)
            {
                result.TopLeftDisplay = new TextContainer
                {
                    Type = TextContainerType.String,
                    Value = Text != string.Empty ? Text : TextTopLeft
                };
            }

            if (TextTopRigth != string.Empty)
            {
                result.TopRightDisplay = new TextContainer
                {
                    Type = TextContainerType.String,
                    Value = TextTopRigth
                };
            }

            if (TextBottomLeft != string.Empty)
            {
                result.BottomLeftDisplay = new TextContainer
                {
                    Type = TextContainerType.String,
                    Value = TextBottomLeft
                };
            }

            result.BottomRightDisplay = new TextContainer
            {
                Type = NumpadFormat,
                Value = Value,
                DecimalPlaces = DecimalPlaces,
                MaxLength = CalculateMaxLength()
            };

            if (CurrencySymbol != string.Empty)
            {
                result.CurrencySymbol = new TextContainer
                {
                    Type = TextContainerType.String,
                    Value = CurrencySymbol
                };
            }

            return result;
        }

        /// <summary>
        /// Only Time (8) and Integer (2) get a limit. Every other format returns null, so MaxLength
        /// stays unset.
        /// </summary>
        private int? CalculateMaxLength()
        {
            int? maxLength = null;

            switch ((int)NumpadFormat)
            {
                case (int)TextContainerType.Time:
                    maxLength = 8;
                    break;

                case (int)TextContainerType.Integer:
                    maxLength = 2;
                    break;
            }

            return maxLength;
        }

    }
}
