/*
 * Makes the ILocalization settings writable: each new property hides the get-only one with a
 * get/set version, and a single public get/set property in a class satisfies both.
 */
namespace ZaldeVio.Framework.InternalServices.L10N
{
    using Logging;

    public interface ILocalizationService : ILocalization
    {
        new string DateFormat { get; set; }

        new string TimeFormat { get; set; }

        new string DecimalSeparator { get; set; }

        new string ThousandSeparator { get; set; }

        new string CurrencyName { get; set; }

        new string CurrencySymbol { get; set; }

        new int CurrencyDecimals { get; set; }

        new string CurrencyPositiveFormat { get; set; }

        new string CurrencyNegativeFormat { get; set; }
    }
}
