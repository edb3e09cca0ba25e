/*
 * Caches the Language entries from a names XML document and answers product-name lookups against
 * them. Build must run first: it fills Languages from the parsed document, drops kiosk locales and
 * then empties the document root, so later calls read only the cached list. Both lookups find a
 * language by exact locale match, then the first name entry with the given product code, and log a
 * warning and return an empty string when either is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Configuration.Entities;

namespace SYROTO.NewPOS.Configuration.Core {
    internal sealed class NamesDb : Db, INamesDb {
        #region Public Properties
        IEnumerable<Language> INamesDb.Languages {
            get { return Languages; }
        }
        public List<Language> Languages { get; private set; }
        #endregion

        public NamesDb(string xmlData)
            : base(xmlData) {
                // Starts empty so that Languages can be read before Build without a null check.
                Languages = new List<Language>();
        }

        public override Db Build() {
            try {
                // Locales are matched case-insensitively against "_kiosk", so "en_US_Kiosk" is
                // dropped while "en_US" is kept; any failure here is wrapped in the
                // ConfigurationException below.
                Languages = _xdoc.Descendants(XName.Get("Language")).Select(p => new Language(p)).Where(p => p.Locale.ToLower().IndexOf("_kiosk") < 0).ToList();
                // Clears the root's children and attributes once the languages are copied out, so
                // the XML is not kept alongside the cache.
                _xdoc.Root.RemoveAll();
                return this;
            } catch (Exception ex) {
                throw new ConfigurationException("Could not build NamesDb cache. Verify that validation errors are resolved before building the cache.", ex);
            }
        }

        public string GetProductName(string productCode, string language) {
            // Locale comparison is exact and case-sensitive, and the first matching language wins.
            var defaultLanguage = Languages.Where(l => l.Locale == language).FirstOrDefault();
            if (defaultLanguage == null) {
                LogHelper.Log.WarnFormat("Default language not found in NamesDb while attempting to look up name of product code {0}.", productCode, LogEventID.EventID.ConfigurationError);
                return String.Empty;
            }
            var product = defaultLanguage.Names.Where(n => n.ProductCode == productCode).FirstOrDefault();
            if (product == null) {
                LogHelper.Log.WarnFormat("Product code {0} not found in default language.", productCode, LogEventID.EventID.ConfigurationError);
                return String.Empty;
            }
            // Falls back from CSOName to LongName to ShortName, skipping blank names; ShortName is
            // returned as is, even if it is blank.
            if (!String.IsNullOrWhiteSpace(product.CSOName))
                return product.CSOName;
            if (!String.IsNullOrWhiteSpace(product.LongName))
                return product.LongName;
            return product.ShortName;
        }

        /// <summary>
        /// Returns the CSO name of a product in the current session language.
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public string GetCSONameFromNamesDb(string productCode) {
            // The language comes from the session rather than a parameter; when the session value
            // is missing or blank, the locale stays empty and the lookup goes on with it.
            var currentLanguage = "";
            if (!String.IsNullOrWhiteSpace(Global.Session["CurrentLanguage"] as string))
                currentLanguage = Global.Session["CurrentLanguage"] as string;

            var defaultLanguage = Languages.Where(l => l.Locale == currentLanguage).FirstOrDefault();
            if (defaultLanguage == null) {
                LogHelper.Log.WarnFormat("Current language not found in NamesDb while attempting to look up name of product code {0}.", productCode, LogEventID.EventID.ConfigurationError);
                return String.Empty;
            }
            var product = defaultLanguage.Names.Where(n => n.ProductCode == productCode).FirstOrDefault();
            if (product == null) {
                LogHelper.Log.WarnFormat("Product code {0} not found in default language.", productCode, LogEventID.EventID.ConfigurationError);
                return String.Empty;
            }
            // Unlike GetProductName, there is no LongName or ShortName fallback: a blank CSOName
            // yields an empty string.
            if (!String.IsNullOrWhiteSpace(product.CSOName))
                return product.CSOName;

            return String.Empty;
        }
    }
}
