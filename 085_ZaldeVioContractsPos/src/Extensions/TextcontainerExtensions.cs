/*
 * Turns a text container's raw value into display text. The type of the container chooses the
 * formatting, and the decimal count and date and time formats come from the localization service.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.L10N;

namespace ZaldeVio.Contracts.Pos.Extensions
{
    /// <summary>
    /// Extensions for <see cref="TextContainer"/>
    /// </summary>
    public static class TextContainerExtensions
    {
        public static string GetFormatedValue(this TextContainer textContainer, ILocalization localization)
        {
            // A null container gives null, while a container with a null Value gives an empty
            // string.
            if (textContainer == null) return null;
            if (textContainer.Value == null) return string.Empty;
            switch (textContainer.Type)
            {
                // Each character becomes one asterisk, so "1234" shows as "****".
                case TextContainerType.Password:
                    var pwd = textContainer.Value ?? string.Empty;
                    return new String('*', pwd.Length);
                // The raw value is an integer count of minor units, parsed with the current
                // culture. Blank text counts as 0, and non-numeric text makes decimal.Parse throw
                // FormatException.
                case TextContainerType.Decimal:
                case TextContainerType.Percent:
                    decimal number;
                    number = 0;
                    if (!string.IsNullOrWhiteSpace(textContainer.Value))
                    {
                        number = decimal.Parse(textContainer.Value);
                    }
                    // The divider is 10 raised to CurrencyDecimals, and a zero divider is replaced
                    // by 1 so the division cannot throw. Example: "12345" with 2 decimals gives
                    // 123.45, formatted as "N2".
                    decimal divider = (decimal)Math.Pow(10, localization.CurrencyDecimals);
                    if (divider == decimal.Zero)
                        divider = decimal.One;

                    number = number / divider;
                    return number.ToString("N{0}".Fmt(localization.CurrencyDecimals));
                case TextContainerType.Hidden:
                    return string.Empty;
                // ApplyDateTimeMaskToType splits the format into runs of the same character and
                // pre-fills separator runs. It then feeds the digits into the remaining runs in
                // order and left-pads each run with '0'. Example: "1234" with "HH:mm" gives
                // "12:34".
                case TextContainerType.Date:
                    return (textContainer.Value ?? string.Empty).ApplyDateTimeMaskToType(localization.DateFormat,
                        new[] { '/', '-' });
                case TextContainerType.Time:
                    return (textContainer.Value ?? string.Empty).ApplyDateTimeMaskToType(localization.TimeFormat,
                        new[] { ':', '.' });
                // With the bare "HH" mask, "5" becomes "05" and "123" becomes "12"; characters
                // left over once every run is full are dropped.
                case TextContainerType.Hour:
                    return (textContainer.Value ?? string.Empty).ApplyDateTimeMaskToType("HH");
                // The date and time formats are joined by a space, and the space and 'T' are
                // treated as separators along with the date and time separators.
                case TextContainerType.Datetime:
                    return (textContainer.Value ?? string.Empty).ApplyDateTimeMaskToType(
                        localization.DateFormat + " " + localization.TimeFormat, new[] { '/', '-', ':', '.', 'T', ' ' });
                // Plain text types, and any type not listed, return the raw value unchanged.
                case TextContainerType.String:
                case TextContainerType.Large:
                case TextContainerType.Display:
                    return textContainer.Value;
                default:
                    return textContainer.Value;
            }
        }
    }
}
