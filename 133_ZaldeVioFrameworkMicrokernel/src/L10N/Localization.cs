/*
 * Exposes date, time, number and currency formatting settings and uses them to format and parse
 * values with the invariant culture and custom separators. The settings live in one
 * LocalizationFormats document, loaded from persistence on the first read or write and kept in a
 * volatile field. A setter that changes a value rewrites the whole document. Currency formats are
 * templates in which "$" stands for the symbol and "N" for the amount. Two anchored regexes check
 * these templates, and ParseCurrency also turns them into parsers.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.L10N;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Framework.Microkernel.L10N
{
	/// <summary>
	/// Provides localization services.
	/// </summary>
	[Export(typeof(ILocalization))]
	[Export(typeof(ILocalizationService))]
	[Export(typeof(IResolverProvider))]
	public class Localization : MarshalByRefObject, ILocalizationService, ILocalization, IResolverProvider
	{
		public Localization()
		{
		}

		/// <summary>
		/// Filled by composition after construction; Load and Store open sessions on it, so no
		/// format property may be read before it is set.
		/// </summary>
		[Import]
		internal IPersistence Persistence;

		/// <summary>
		/// Null until the first Get or Set; volatile so the unlocked check in EnsureInitialized
		/// sees an instance published inside the lock.
		/// </summary>
		internal volatile LocalizationFormats LocalizationFormats;
		internal const string LocalizationFormatsDocumentId = "Localization/Microkernel";

		internal readonly object Mutex = new object();

		#region ILocalization

		public string DateFormat
		{
			get { return Get(() => LocalizationFormats.DateFormat); }
			set
			{
				// Comparing with the current value first means assigning an unchanged value never
				// writes to persistence; the other setters follow the same pattern.
				if (DateFormat != value)
				{
					Set(() => LocalizationFormats.DateFormat = value);
				}
			}
		}

		public string TimeFormat
		{
			get { return Get(() => LocalizationFormats.TimeFormat); }
			set
			{
				if (TimeFormat != value)
				{
					Set(() => LocalizationFormats.TimeFormat = value);
				}
			}
		}

		public string DecimalSeparator
		{
			get { return Get(() => LocalizationFormats.DecimalSeparator); }
			set
			{
				if (DecimalSeparator != value)
				{
					Set(() => LocalizationFormats.DecimalSeparator = value);
				}
			}
		}

		public string ThousandSeparator
		{
			get { return Get(() => LocalizationFormats.ThousandSeparator); }
			set
			{
				if (ThousandSeparator != value)
				{
					Set(() => LocalizationFormats.ThousandSeparator = value);
				}
			}
		}

		public string CurrencyName
		{
			get { return Get(() => LocalizationFormats.CurrencyName); }
			set
			{
				if (CurrencyName != value)
				{
					Set(() => LocalizationFormats.CurrencyName = value);
				}
			}
		}

		public string CurrencySymbol
		{
			get { return Get(() => LocalizationFormats.CurrencySymbol); }
			set
			{
				if (CurrencySymbol != value)
				{
					Set(() => LocalizationFormats.CurrencySymbol = value);
				}
			}
		}

		public int CurrencyDecimals
		{
			get { return Get(() => LocalizationFormats.CurrencyDecimals); }
			set
			{
				if (CurrencyDecimals != value)
				{
					Set(() => LocalizationFormats.CurrencyDecimals = value);
				}
			}
		}

		public string CurrencyPositiveFormat
		{
			get { return Get(() => LocalizationFormats.CurrencyPositiveFormat); }
			set
			{
				// An invalid template is ignored without an exception and the previous one stays:
				// "N $" is accepted, but "N USD" is dropped because it has no "$" token.
				if (CurrencyPositiveFormat != value && IsValidCurrencyPositiveFormat(value))
				{
					Set(() => LocalizationFormats.CurrencyPositiveFormat = value);
				}
			}
		}

		public string CurrencyNegativeFormat
		{
			get { return Get(() => LocalizationFormats.CurrencyNegativeFormat); }
			set
			{
				if (CurrencyNegativeFormat != value && IsValidCurrencyNegativeFormat(value))
				{
					Set(() => LocalizationFormats.CurrencyNegativeFormat = value);
				}
			}
		}

		public string FormatDate(DateTime date)
		{
			return FormatDate(date, DateFormat);
		}

		public string FormatDate(DateTime date, string format)
		{
			// The time of day is dropped. The invariant culture is used, matching `ParseDate`.
			return date.Date.ToString(format, CultureInfo.InvariantCulture);
		}

		public DateTime ParseDate(string date)
		{
			return ParseDate(date, DateFormat);
		}

		public DateTime ParseDate(string date, string format)
		{
			return DateTime.ParseExact(date, format, CultureInfo.InvariantCulture);
		}

		public string FormatTime(Time time)
		{
			return FormatTime(time, TimeFormat);
		}

		public string FormatTime(Time time, string format)
		{
			// Adding the time to the default DateTime (midnight) gives a value that DateTime
			// format strings can render; any date fields in the format would show that default
			// date.
			DateTime t = default(DateTime) + time;
			return t.ToString(format, CultureInfo.InvariantCulture);
		}

		public Time ParseTime(string time)
		{
			return ParseTime(time, TimeFormat);
		}

		public Time ParseTime(string time, string format)
		{
			return DateTime.ParseExact(time, format, CultureInfo.InvariantCulture).TimeOfDay;
		}

		public string FormatDateTime(DateTime dateTime)
		{
			// The default combined format joins both settings with a space, e.g. "dd/MM/yyyy" and
			// "HH:mm" become "dd/MM/yyyy HH:mm"; ParseDateTime builds the same string, so the two
			// round-trip.
			return FormatDateTime(dateTime, "{0} {1}".Fmt(DateFormat, TimeFormat));
		}

		public string FormatDateTime(DateTime dateTime, string format)
		{
			return dateTime.ToString(format, CultureInfo.InvariantCulture);
		}

		public DateTime ParseDateTime(string dateTime)
		{
			return ParseDateTime(dateTime, "{0} {1}".Fmt(DateFormat, TimeFormat));
		}

		public DateTime ParseDateTime(string dateTime, string format)
		{
			return DateTime.ParseExact(dateTime, format, CultureInfo.InvariantCulture);
		}

		public string FormatDecimal(decimal @decimal)
		{
			return FormatDecimal(@decimal, DecimalSeparator, ThousandSeparator, CurrencyDecimals);
		}

		public string FormatDecimal(decimal @decimal, string decimalSeparator, string thousandSeparator, int decimalPlaces)
		{
			var numberFormatInfo = new NumberFormatInfo
			{
				NumberDecimalSeparator = decimalSeparator,
				NumberGroupSeparator = thousandSeparator
			};

			// Builds a grouped pattern with fixed places: 1234.5 with decimal separator ",",
			// thousand separator "." and 2 places uses "#,0.00" and gives "1.234,50".
			var decimalFormat = "#,0.{0}".Fmt(new string('0', decimalPlaces));

			return @decimal.ToString(decimalFormat, numberFormatInfo);
		}

		public decimal ParseDecimal(string @decimal)
		{
			return ParseDecimal(@decimal, DecimalSeparator, ThousandSeparator);
		}

		public decimal ParseDecimal(string @decimal, string decimalSeparator, string thousandSeparator)
		{
			var numberFormatInfo = new NumberFormatInfo
			{
				NumberDecimalSeparator = decimalSeparator,
				NumberGroupSeparator = thousandSeparator
			};

			// decimal.Parse with only a provider uses NumberStyles.Number, so signs, surrounding
			// whitespace and group separators are accepted but a currency symbol is not.
			return decimal.Parse(@decimal, numberFormatInfo);
		}

		public string FormatCurrency(decimal currency)
		{
			return FormatCurrency(currency, CurrencySymbol);
		}

		public string FormatCurrency(decimal currency, string currencySymbol)
		{
			var formatString = "#,0.{0}".Fmt(new string('0', CurrencyDecimals));

			var numberFormatInfo = new NumberFormatInfo
			{
				NumberDecimalSeparator = DecimalSeparator,
				NumberGroupSeparator = ThousandSeparator
			};

			// The amount is formatted without its sign because the negative template supplies the
			// minus or parentheses itself.
			var isNegative = currency < 0;

			var amount = isNegative ? (-currency).ToString(formatString, numberFormatInfo) : currency.ToString(formatString, numberFormatInfo);

			var format = isNegative ? CurrencyNegativeFormat : CurrencyPositiveFormat;

			// Each "$" or "N" character is replaced independently: with symbol "€", 2 decimals,
			// separators "." and "," and negative format "(N $)", -1234.5 becomes "(1,234.50 €)".
			return Regex.Replace(format, @"[$N]", m => m.Value == CurrencySymbolToken ? currencySymbol : amount);
		}

		public decimal ParseCurrency(string currency)
		{
			return ParseCurrency(currency, CurrencySymbol, DecimalSeparator, ThousandSeparator);
		}

		public decimal ParseCurrency(string currency, string currencySymbol, string decimalSeparator, string thousandSeparator)
		{
			// The parsers come from the validation regexes, not the configured templates, so any
			// allowed layout is accepted, such as "-5 €" while the negative format is "(N $)".
			var negativeParser = BuildParserRegex(CurrencyNegativeFormatRegex.ToString(), currencySymbol);

			var positiveParser = BuildParserRegex(CurrencyPositiveFormatRegex.ToString(), currencySymbol);

			var negativeMatch = negativeParser.Match(currency);
			// The negative parser runs first because the positive one also matches signed input:
			// its lazy amount group would capture "5 -" from "€ 5 -".
			if (negativeMatch.Success)
			{
				return -ParseDecimal(negativeMatch.Groups["amount"].ToString(), decimalSeparator, thousandSeparator);
			}

			var positiveMatch = positiveParser.Match(currency);
			if (positiveMatch.Success)
			{
				return ParseDecimal(positiveMatch.Groups["amount"].ToString(), decimalSeparator, thousandSeparator);
			}

			throw new FormatException("Input string does not represent a number.");
		}

		#endregion

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Hands out this same instance for either localization interface and null for any other
		/// type; pluginId and key are not used.
		/// </summary>
		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			if (typeof(T) == typeof(ILocalization) || typeof(T) == typeof(ILocalizationService))
			{
				return this as T;
			}

			return default(T);
		}

		#region Internal

		private T Get<T>(Func<T> func)
		{
			EnsureInitialized();

			return func();
		}

		/// <summary>
		/// The change is applied to the in-memory object first, then the whole document is written
		/// back.
		/// </summary>
		private void Set(Action action)
		{
			EnsureInitialized();

			action();

			Store();
		}

		private static bool IsValidCurrencyPositiveFormat(string format)
		{
			return CurrencyPositiveFormatRegex.Match(format).Success;
		}

		private static bool IsValidCurrencyNegativeFormat(string format)
		{
			return CurrencyNegativeFormatRegex.Match(format).Success;
		}

		private const string CurrencyAmountToken = "N";
		private const string CurrencySymbolToken = "$";

		/// <summary>
		/// Positive layouts are symbol then amount or amount then symbol, with optional whitespace;
		/// pattern whitespace and the # notes are ignored under IgnorePatternWhitespace.
		/// </summary>
		private static readonly Regex CurrencyPositiveFormatRegex = new Regex(@"^(
                 \$\s*N     # $USD 1,234.78
                |N\s*\$     # 1,234.78 $USD
            )$", RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);

		/// <summary>
		/// Negative layouts put the pair in parentheses or place a minus before, between or after
		/// symbol and amount.
		/// </summary>
		private static readonly Regex CurrencyNegativeFormatRegex = new Regex(@"^(
                 (\(\s*\$\s*N\s*\))             # ($USD 1,234.78)
                |(\(\s*N\s*\$\s*\))             # (1,234.78 $USD)
                |(-\s*N\s*\$)                   # -1,234.00 $USD
                |(-\s*\$\s*N)                   # $USD -1,234.00
                |(N\s*-\s*\$)                   # 1,234.00 - $USD
                |(N\s*\$\s*-)                   # 1,234.00 $USD -
                |(\$\s*-\s*N)                   # $USD -1,234.00
                |(\$\s*N\s*-)                   # $USD 1,234.00 -
            )$", RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);

		/// <summary>
		/// Turns a validation pattern into a parser: "N" becomes a lazy named group "amount", and
		/// "\$" becomes the symbol with each character that is not a letter, digit or whitespace
		/// backslash-escaped, so "US$" becomes "US\$".
		/// </summary>
		private static Regex BuildParserRegex(string pattern, string currencySymbol)
		{
			var quotedCharacters = currencySymbol.Select(a => char.IsLetterOrDigit(a) || char.IsWhiteSpace(a) ? a.ToString(CultureInfo.InvariantCulture) : @"\{0}".Fmt(a)).ToArray();
			var quotedCurrencySymbol = string.Join(string.Empty, quotedCharacters);
			return new Regex(
				pattern
					.Replace(CurrencyAmountToken, @"(?<amount>.+?)")
					.Replace(@"\{0}".Fmt(CurrencySymbolToken), quotedCurrencySymbol),
				RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
		}

		/// <summary>
		/// Double-checked initialization: the unlocked test keeps later calls lock-free, and the
		/// test inside the lock stops two first callers from both loading; if nothing is stored,
		/// defaults are used.
		/// </summary>
		private void EnsureInitialized()
		{
			if (LocalizationFormats != null)
			{
				return;
			}

			lock (Mutex)
			{
				if (LocalizationFormats != null)
				{
					return;
				}

				LocalizationFormats = Load() ?? new LocalizationFormats();
			}
		}

		private LocalizationFormats Load()
		{
			using (var session = Persistence.OpenSession())
			{
				return session.Load<LocalizationFormats>(LocalizationFormatsDocumentId);
			}
		}

		/// <summary>
		/// Holding Mutex keeps stores from overlapping; each store commits in a fresh session under
		/// the fixed document key.
		/// </summary>
		private void Store()
		{
			lock (Mutex)
			{
				using (var session = Persistence.OpenSession())
				{
					session.Store(LocalizationFormats, LocalizationFormatsDocumentId);
					session.SaveChanges();
				}
			}
		}

		#endregion
	}
}
