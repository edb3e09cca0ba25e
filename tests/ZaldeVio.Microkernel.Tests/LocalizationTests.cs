using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading;
using ZaldeVio.Framework.InternalServices.L10N;
using ZaldeVio.Framework.Microkernel.L10N;
using ZaldeVio.Framework.InternalServices;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void Its_own_dates_in_a_culture_of_its_own_and_amounts_with_an_N_in_the_symbol_read_back()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var container = Kernel.Compose(typeof(Localization));
                container.ComposeExportedValue<IPersistence>(ConfigurationArgumentsTests.DictionaryStore.Create());
                var l10n = (Localization)container.GetExportedValue<ILocalization>();

                var date = new DateTime(2024, 3, 15, 14, 30, 5);
                Assert.Equal(date.Date, l10n.ParseDate(l10n.FormatDate(date, "dd MMMM yyyy"), "dd MMMM yyyy"));
                Assert.Equal(date, l10n.ParseDateTime(l10n.FormatDateTime(date, "dd MMM yyyy hh:mm:ss tt"), "dd MMM yyyy hh:mm:ss tt"));

                l10n.DecimalSeparator = ".";
                l10n.ThousandSeparator = ",";
                l10n.CurrencyDecimals = 2;
                l10n.CurrencyPositiveFormat = "$ N";
                Assert.Equal("NT$ 1,234.50", l10n.FormatCurrency(1234.5m, "NT$"));
                Assert.Equal(1234.5m, l10n.ParseCurrency("1,234.50 NT$", "NT$", ".", ","));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
