/*
 * Selects one language's offer texts from Promotion/Languages/Language elements by matching the
 * code attribute against the language alone or joined to the country id, and falls back to the
 * first language when none match.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers.Reduce
{
    public class OfferLanguageReduce : Reducer<OfferLanguageItem>
    {
        private readonly string _language;
        private readonly string _countryId;

        public OfferLanguageReduce(IMapper mapper, string language, string countryId)
        {
            _language = language;
            _countryId = countryId;
            // The language and country id are stored before Reduce(mapper) runs, because the
            // override below reads them.
            Reduce(mapper);
        }

        protected override OfferLanguageItem Reduce(System.Collections.Generic.IEnumerable<XElement> elements)
        {
            var xmlLanguages = elements.Elements("Promotion").Elements("Languages").Elements("Language");
            // The match ignores case and accepts three forms: with language "en" and country "US",
            // the codes "en", "EN-us" and "en_US" all qualify.
            var xmlLanguage = xmlLanguages.Where((c, i) => c.GetAttribute("code", string.Empty).Equals(_language, StringComparison.InvariantCultureIgnoreCase) || 
                                                           c.GetAttribute("code", string.Empty).Equals(string.Format("{0}-{1}", _language, _countryId), StringComparison.InvariantCultureIgnoreCase) ||
                                                           c.GetAttribute("code", string.Empty).Equals(string.Format("{0}_{1}", _language, _countryId), StringComparison.InvariantCultureIgnoreCase));

            // When nothing matches, the whole list is used, so the first Language element wins;
            // with no Language elements at all, FirstOrDefault gives null.
            if (!xmlLanguage.Any()) xmlLanguage = xmlLanguages;

            return xmlLanguage.Select(c => new OfferLanguageItem(c.GetElement<string>("Name", null), c.GetElement<string>("ShortDescription", null), c.GetElement<string>("LongDescription", null))).FirstOrDefault();
        }
    }
}
