/*
 * Read-only locale settings for dates, times, numbers and currency, with format and parse methods
 * for DateTime, Time, decimal and currency; most pairs have an overload taking explicit format
 * pieces.
 */
namespace ZaldeVio.Framework.InternalServices.L10N
{
    using System;

    public interface ILocalization
    {
        string DateFormat { get; }

        string TimeFormat { get; }

        string DecimalSeparator { get; }

        string ThousandSeparator { get; }

        string CurrencyName { get; }

        string CurrencySymbol { get; }

        int CurrencyDecimals { get; }

        string CurrencyPositiveFormat { get; }

        string CurrencyNegativeFormat { get; }

        /// <summary>
        /// The one-argument format and parse overloads take no format, which leaves that choice to
        /// the implementation.
        /// </summary>
        string FormatDate(DateTime date);

        string FormatDate(DateTime date, string format);

        DateTime ParseDate(string date);

        DateTime ParseDate(string date, string format);

        string FormatTime(Time time);

        string FormatTime(Time time, string format);

        Time ParseTime(string time);

        Time ParseTime(string time, string format);

        string FormatDateTime(DateTime dateTime);

        string FormatDateTime(DateTime dateTime, string format);

        DateTime ParseDateTime(string dateTime);

        DateTime ParseDateTime(string dateTime, string format);

        string FormatDecimal(decimal @decimal);

        /// <summary>
        /// On this overload the separators and the decimal places come in as arguments; the parse
        /// counterpart below takes the same separators but no place count.
        /// </summary>
        string FormatDecimal(decimal @decimal, string decimalSeparator, string thousandSeparator, int decimalPlaces);

        decimal ParseDecimal(string @decimal);

        decimal ParseDecimal(string @decimal, string decimalSeparator, string thousandSeparator);

        string FormatCurrency(decimal currency);

        string FormatCurrency(decimal currency, string currencySymbol);

        decimal ParseCurrency(string currency);

        /// <summary>
        /// This currency parse needs the symbol and both separators, whereas FormatCurrency's
        /// overload takes only a symbol.
        /// </summary>
        decimal ParseCurrency(string currency, string currencySymbol, string decimalSeparator,
            string thousandSeparator);
    }
}
