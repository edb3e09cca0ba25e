/*
 * Turns message keys into text for the current language and turns raw numbers into display
 * strings. Translation reads the language codes and message tables held in Global.Session and
 * tries several tables before falling back to the key itself. Raw values are always parsed with a
 * dot decimal separator, then rendered with the NumberFormatInfo stored in the session under
 * "NumberFormatInfo". The energy helpers multiply per-unit energy text by a quantity and wrap it
 * in a translated mask. Most methods catch failures and return the key, an empty string or a
 * formatted zero instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I18NKeys = SYROTO.Common.Constants.I18NKeys;
using System.Globalization;
using SYROTO.Common.Logging;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Common
{
    public static class FormatHelper
    {
        /// <summary>
        /// Fixed parsing format for raw data, so "12.50" parses the same whatever culture the kiosk
        /// displays in; all its other settings keep the NumberFormatInfo defaults.
        /// </summary>
        public static readonly NumberFormatInfo NFI_DEFAULT = new NumberFormatInfo
        {
            CurrencyDecimalSeparator = ".",
            NumberDecimalSeparator = "."
        };

        /// <summary>
        /// The "g" format gives the enum member's name, and that name is the lookup key in the
        /// message tables.
        /// </summary>
        public static string Translate_I18N(I18NKeys msgKey)
        {
            return Translate_I18N(msgKey.ToString("g"));
        }

        /// <summary>
        /// Both session keys must be present; their values are not checked here, so a null value
        /// still passes and fails later inside the catch of the caller.
        /// </summary>
        public static bool CanTranslate_I18N()
        {
            if (!Global.Session.ContainsKey("CurrentLanguage"))
            {
                return false;
            }
            if (!Global.Session.ContainsKey("DefaultLanguage"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the three language forms from the session and hands them to the four-argument
        /// overload; without both language keys the key is returned unchanged.
        /// </summary>
        public static string Translate_I18N(string msgKey)
        {
            try
            {
                if (!CanTranslate_I18N()) { return msgKey; }

                string defaultLanguage = Global.Session["DefaultLanguage"] as string;
                // Only the part before the underscore is kept, so "en_US" becomes "en".
                defaultLanguage = defaultLanguage.Split('_')[0];

                string currentLanguage = Global.Session["CurrentLanguage"] as string;
                string userLanguage = currentLanguage.Split('_')[0];

                // A language in "xx_YY" form is joined without the underscore; a value without an
                // underscore uses the language alone. Example: "pt_BR" gives "ptBR".
                string[] languageParts = currentLanguage.Split('_');
                string languageCountry = languageParts.Length > 1 ? languageParts[0] + languageParts[1] : userLanguage;

                return Translate_I18N(msgKey, languageCountry, userLanguage, defaultLanguage);
            }
            catch (Exception)
            {
                // Any failure here, such as a session value that is not a string, returns the key
                // rather than throwing.
                return msgKey;
            }
        }

        /// <summary>
        /// Lookup order is language plus country, then language alone, then the generic
        /// "PosMessages" table, then the default language; the first table that has the key wins.
        /// Example: current "pt_BR" and default "en" try PosMessages_ptBR, PosMessages_pt,
        /// PosMessages and PosMessages_en in that order. Every table must be a
        /// Dictionary&lt;string, string&gt;, or the cast throws and the key is returned.
        /// </summary>
        public static string Translate_I18N(string msgKey, string languageCountry, string userLanguage, string defaultLanguage)
        {
            try
            {
                Dictionary<string, string> session;

                string lang = "PosMessages_" + languageCountry;
                if (Global.Session.ContainsKey(lang))
                {
                    session = (Dictionary<string, string>)Global.Session[lang];
                    if (session.ContainsKey(msgKey))
                    {
                        return TranslateSymbols(session[msgKey]);
                    }
                }

                lang = "PosMessages_" + userLanguage;
                if (Global.Session.ContainsKey(lang))
                {
                    session = (Dictionary<string, string>)Global.Session[lang];
                    if (session.ContainsKey(msgKey))
                    {
                        return TranslateSymbols(session[msgKey]);
                    }
                }

                // The generic table is checked before the default language, so its entries take
                // precedence over the default-language table.
                if (Global.Session.ContainsKey("PosMessages"))
                {
                    session = (Dictionary<string, string>)Global.Session["PosMessages"];
                    if (session.ContainsKey(msgKey))
                    {
                        return TranslateSymbols(session[msgKey]);
                    }
                }

                lang = "PosMessages_" + defaultLanguage;
                if (Global.Session.ContainsKey(lang))
                {
                    session = (Dictionary<string, string>)Global.Session[lang];
                    if (session.ContainsKey(msgKey))
                    {
                        return TranslateSymbols(session[msgKey]);
                    }
                }

                // A key found in no table is returned as is, so callers show the raw key instead
                // of an empty string.
                return msgKey;
            }
            catch
            {
                return msgKey;
            }
        }

        public static string GetDefaultLanguage()
        {
            return Global.Session["DefaultLanguage"] as string;
        }

        /// <summary>
        /// An empty or whitespace current language falls back to the default language; the result
        /// keeps only the part before the first underscore, so "fr_CA" gives "fr".
        /// </summary>
        public static string GetCurrentLanguage()
        {
            string lang;

            if (!string.IsNullOrWhiteSpace(Global.Session["CurrentLanguage"] as string))
            {
                lang = Global.Session["CurrentLanguage"] as string;
            }
            else
            {
                lang = Global.Session["DefaultLanguage"] as string;
            }

            return lang.Split('_')[0];
        }

        /// <summary>
        /// Replaces the literal two-character escapes stored in message text with real characters;
        /// null or empty input is returned unchanged.
        /// </summary>
        public static string TranslateSymbols(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                //Preserve scape symbols \s+ and \s-
                message = message.Replace(@"\s+", @"\[s+]").Replace(@"\s-", @"\[s-]");

                // This runs after the protection step, so "\s" becomes a space while "\s+" and
                // "\s-" survive intact. Example: "A\sB\nC" becomes "A B", a line break, then "C".
                // "\r", "\t" and "\c" become the single symbols shown in the call.
                message = message.Replace(@"\n", Environment.NewLine).Replace(@"\r", "®").Replace(@"\t", "™").Replace(@"\c", "©").Replace(@"\s", " ");

                //Revert changes for preserved symbols
                message = message.Replace(@"\[s+]", @"\s+").Replace(@"\[s-]", @"\s-");
            }

            return message;
        }

        /// <summary>
        /// Extension on an XAttribute that reads an amount with the dot separator and currency
        /// number style; it returns 0 when the attribute is null or cannot be parsed.
        /// </summary>
        public static decimal ParseCurrency(this XAttribute attribute)
        {
            decimal value = 0m;

            // A null attribute skips both parsing and logging; only a present attribute that fails
            // to parse writes a warning.
            if (attribute != null && !decimal.TryParse(attribute.Value, System.Globalization.NumberStyles.Currency, FormatHelper.NFI_DEFAULT, out value))
            {
                LogHelper.Log.WarnFormat("Failed to parse currency '{2}' in element '{1}' from value '{0}'.",
                    attribute.Value,
                    attribute.Parent.Name,
                    attribute.Name,
                    (LogEventID.EventID)5053);
            }
            return value;
        }

        public static string FormatNumber(string value)
        {
            return FormatNumber(value, false);
        }

        public static string FormatNumber(string value, bool hideZeroValue)
        {
            return FormatNumber(value, hideZeroValue, false);
        }

        /// <summary>
        /// Parses the raw string with the dot separator, then formats it with "N" in the kiosk
        /// format. Example: "1234.5" with a kiosk format using comma groups and two decimals gives
        /// "1,234.50", or "+1,234.50" when alwayShowSignal is true.
        /// </summary>
        public static string FormatNumber(string value, bool hideZeroValue, bool alwayShowSignal)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;
            try
            {
                if (value != null)
                {
                    // "NaN" in any letter case gives an empty string even when hideZeroValue is
                    // false.
                    if (value.Equals("NaN", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return string.Empty;
                    }

                    decimal result = decimal.Parse(value, FormatHelper.NFI_DEFAULT);
                    if (result == 0 && hideZeroValue)
                    {
                        return "";
                    }
                    else if (result > 0 && alwayShowSignal)
                    {
                        // Only values above zero get a plus sign; zero and negatives are formatted
                        // as they are.
                        return "+" + result.ToString("N", kioskNFI);
                    }
                    else
                    {
                        return result.ToString("N", kioskNFI);
                    }
                }
            }
            catch (Exception)
            { }

            // A null value or a parse failure reaches here and gives either an empty string or
            // zero in the kiosk number format.
            if (hideZeroValue)
            {
                return "";
            }

            return int.Parse("0").ToString("N", kioskNFI);
        }

        /// <summary>
        /// Same zero handling as the string overload, without parsing; an exception while
        /// formatting falls back to an empty string or a formatted zero.
        /// </summary>
        public static string FormatNumber(decimal value, bool hideZeroValue)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;

            try
            {
                if (hideZeroValue && value == 0)
                {
                    return "";
                }

                return value.ToString("N", kioskNFI);
            }
            catch (Exception)
            {
                if (hideZeroValue)
                {
                    return "";
                }

                return int.Parse("0").ToString("N", kioskNFI);
            }
        }

        public static string FormatNumber(decimal value)
        {
            return FormatNumber(value, false);
        }

        /// <summary>
        /// Integer version of the decimal overload; "N" still adds the kiosk's decimal digits, so 5
        /// can show as "5.00".
        /// </summary>
        public static string FormatNumber(int value, bool hideZeroValue)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;

            try
            {
                if (hideZeroValue && value == 0)
                {
                    return "";
                }

                return value.ToString("N", kioskNFI);
            }
            catch (Exception)
            {
                if (hideZeroValue)
                {
                    return "";
                }

                return int.Parse("0").ToString("N", kioskNFI);
            }
        }

        public static string FormatNumber(int value)
        {
            return FormatNumber(value, false);
        }

        /// <summary>
        /// Currency counterpart of FormatNumber using "C"; a null value, like an unparseable one,
        /// gives an empty string or zero as currency depending on hideZeroValue.
        /// </summary>
        public static string FormatCurrency(string value, bool hideZeroValue)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;

            try
            {
                if (value != null)
                {
                    // A zero value returns an empty string only when hideZeroValue is true.
                    if (decimal.Parse(value, FormatHelper.NFI_DEFAULT) == 0 && hideZeroValue)
                    {
                        return "";
                    }
                    else
                    {
                        // The value is parsed a second time here; "9.99" becomes 9.99m and is
                        // shown with the kiosk currency symbol and pattern.
                        return decimal.Parse(value, FormatHelper.NFI_DEFAULT).ToString("C", kioskNFI);
                    }
                }
                else
                {
                    if (hideZeroValue)
                    {
                        return "";
                    }

                    return int.Parse("0").ToString("C", kioskNFI);
                }
            }
            catch (Exception)
            {
                if (hideZeroValue)
                {
                    return "";
                }

                return int.Parse("0").ToString("C", kioskNFI);
            }
        }

        public static string FormatCurrency(string value)
        {
            return FormatCurrency(value, false);
        }

        /// <summary>
        /// Decimal currency formatting with the same rule: zero becomes empty only when
        /// hideZeroValue is true.
        /// </summary>
        public static string FormatCurrency(decimal value, bool hideZeroValue)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;

            try
            {
                if (hideZeroValue && value == 0)
                {
                    return "";
                }

                return value.ToString("C", kioskNFI);
            }
            catch (Exception)
            {
                if (hideZeroValue)
                {
                    return "";
                }

                return int.Parse("0").ToString("C", kioskNFI);
            }
        }

        public static string FormatCurrency(decimal value)
        {
            return FormatCurrency(value, false);
        }

        public static string FormatCurrency(int value, bool hideZeroValue)
        {
            NumberFormatInfo kioskNFI = Global.Session.Get("NumberFormatInfo") as NumberFormatInfo;

            try
            {
                if (hideZeroValue && value == 0)
                {
                    return "";
                }

                return value.ToString("C", kioskNFI);
            }
            catch (Exception)
            {
                if (hideZeroValue)
                {
                    return "";
                }

                return int.Parse("0").ToString("C", kioskNFI);
            }
        }

        public static string FormatCurrency(int value)
        {
            return FormatCurrency(value, false);
        }

        /// <summary>
        /// Empty or null energy gives an empty string. Otherwise the mask, if any, is first
        /// translated as a message key and then used as a composite format with the energy as {0},
        /// and the suffix, if any, is appended. Example: "250" with a mask translating to "{0}
        /// kcal" and suffix "*" gives "250 kcal*".
        /// </summary>
        public static string FormatEnergyValue(string energyValue, string mask, string suffix)
        {
            if (!string.IsNullOrEmpty(energyValue))
            {
                string formatedEnergyValue = energyValue;

                if (!string.IsNullOrEmpty(mask))
                {
                    formatedEnergyValue = Translate_I18N(mask);
                    formatedEnergyValue = string.Format(formatedEnergyValue, energyValue);
                }

                if (!string.IsNullOrEmpty(suffix))
                {
                    formatedEnergyValue += suffix;
                }

                return formatedEnergyValue;
            }
            return "";
        }

        /// <summary>
        /// Accepts either a single number or a "first-second" pair and multiplies each part by the
        /// quantity before formatting. Example: "200-150" with quantity 2 gives "400-300"; "90"
        /// with quantity 3 gives "270".
        /// </summary>
        public static string CalculateAndFormatEnergyValue(int desiredQuantity, string energyUnformated, string mask, string suffix)
        {
            string energyValue = "";
            int energyUnformatedValue = 0;
            int energyUnformatedMinValue = 0;

            if (energyUnformated.Split('-').Length > 1)
            {
                // TryParse leaves 0 for a part that is not an integer, so "abc-50" with quantity 2
                // gives "0-100".
                int.TryParse(energyUnformated.Split('-')[0], out energyUnformatedValue);

                int.TryParse(energyUnformated.Split('-')[1], out energyUnformatedMinValue);

                energyUnformatedValue = energyUnformatedValue * desiredQuantity;

                energyUnformatedMinValue = energyUnformatedMinValue * desiredQuantity;

                // Only the first two parts are used, so with three parts the third is dropped.
                energyValue = energyUnformatedValue + "-" + energyUnformatedMinValue;
            }
            else
            {
                int.TryParse(energyUnformated, out energyUnformatedValue);

                energyUnformatedValue = energyUnformatedValue * desiredQuantity;

                energyValue = energyUnformatedValue.ToString();
            }

            return FormatEnergyValue(energyValue, mask, suffix);
        }
    }
}
