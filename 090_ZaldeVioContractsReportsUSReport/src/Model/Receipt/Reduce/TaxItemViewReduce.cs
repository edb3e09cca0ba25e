/*
 * Turns XML elements selected by a mapper into receipt view models: tax lines, offer and promotion
 * id pairs, cashless and gift-card payment records, savings and fees. Each class overrides
 * Reducer's Reduce to project the elements; two call Reduce(mapper) from their own constructors,
 * while the others hand the mapper to the base constructor. The cashless readers split text on a
 * marker and then on '|', pick fields by fixed position and parse amounts with the invariant
 * culture, so each record's positional layout is what ties the source data to the CashlessItem
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class TaxItemViewReduce : Reducer<IEnumerable<TaxItemView>>
    {
        private ReportsNodeConfig _config;
        public TaxItemViewReduce(IMapper mapper, ReportsNodeConfig config)
        {
            _config = config;
            Reduce(mapper);
        }
        protected override IEnumerable<TaxItemView> Reduce(IEnumerable<XElement> elements)
        {
            // One TaxItemView per element: ADAmount wins when it has non-blank text, otherwise
            // amount is used, and rate and calculationSequence pass through as raw strings; Select
            // is deferred, so attributes are read when the result is enumerated.
            return elements.Select(c => new TaxItemView(
                                                           string.IsNullOrWhiteSpace(
                                                                c.GetAttribute("ADAmount"))
                                                            ? c.GetAttribute<decimal>("amount") : c.GetAttribute<decimal>("ADAmount"),
                                                           c.GetAttribute("rate"),
                                                           c.GetAttribute("calculationSequence")
                       )
                           );
        }
    }

    public class ViewOffersReduce : Reducer<IEnumerable<ViewOffer>>
    {
        public ViewOffersReduce(IMapper mapper)
        {
            Reduce(mapper);
        }
        protected override IEnumerable<ViewOffer> Reduce(IEnumerable<XElement> elements)
        {
            // One ViewOffer per element from its offerId and promotionId attributes, also built
            // lazily on enumeration.
            return elements.Select(c => new ViewOffer(c.GetAttribute("offerId", 0), c.GetAttribute("promotionId", 0)));
        }
    }

    public class CashlessGifCardReduce : Reducer<IEnumerable<CashlessItem>>
    {
        public CashlessGifCardReduce(IMapper mapper)
            : base(mapper)
        { }

        protected override IEnumerable<CashlessItem> Reduce(IEnumerable<XElement> elements)
        {
            // Only CDATA nodes directly under the elements are read; their text is cut at each
            // "CASHLESS_GC:" marker with empty pieces dropped, and text before the first marker
            // becomes a record of its own, e.g. "xCASHLESS_GC:a|b" gives "x" and "a|b".
            return elements.Nodes().OfType<XCData>().SelectMany(c => c.Value.Split(new string[] { "CASHLESS_GC:" }, StringSplitOptions.RemoveEmptyEntries))
                .Select(c =>
                {
                    // Fields are taken by fixed index, 1 to 3 and 5 to 12, with 0 and 4 unused; a
                    // record with fewer than 13 fields throws IndexOutOfRangeException, and
                    // because Select is deferred the throw happens when the result is enumerated,
                    // not inside Reduce.
                    var fields = c.Split('|');
                    var cardProviderTender = fields[1];
                    var authCode = fields[2];
                    var blank4 = fields[3];
                    var cardNumber = fields[5];
                    var emvCardtype = fields[6];
                    var responseCode = fields[7];
                    var fee = string.Empty;
                    decimal balance;
                    // With only AllowDecimalPoint, a sign, surrounding spaces or thousands
                    // separators make the parse fail and leave 0: "12.50" gives 12.50, while
                    // "-1.00" or "1,000.00" give 0.
                    decimal.TryParse(fields[8], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out balance);
                    var balanceCurrency = fields[9];
                    decimal valueGiftCard;
                    decimal.TryParse(fields[10], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out valueGiftCard);
                    var valueCurrency = fields[11];
                    var seqNumber = fields[12];
                    // Any occurrence of "second" anywhere in the record, in any letter case and in
                    // any field, marks it as not the first pass.
                    var isFistPass = !c.ToLower().Contains("second");
                    // Gift-card records carry no EMV data here, so the EMV flag is false and the
                    // fee, AID, tag and EMV strings are empty.
                    bool emvInfoAvailable = false;
                    string aid = string.Empty;
                    string rawTags = string.Empty;
                    string emv = string.Empty;
                    // The arguments are positional; both cashless reducers put field 8 in the
                    // seventh argument and field 10 in the ninth, though their local names differ.
                    return new CashlessItem(
                                  cardProviderTender,
                                  authCode,
                                  blank4,
                                  cardNumber,
                                  emvCardtype,
                                  responseCode,
                                  balance,
                                  balanceCurrency,
                                  valueGiftCard,
                                  valueCurrency,
                                  seqNumber,
                                  fee,
                                  isFistPass,
                                  emvInfoAvailable,
                                  aid,
                                  rawTags,
                                  emv);
                });
        }
    }

    public class CashlessReduce : Reducer<IEnumerable<CashlessItem>>
    {
        public CashlessReduce(IMapper mapper)
            : base(mapper)
        {
        }

        protected override IEnumerable<CashlessItem> Reduce(IEnumerable<XElement> elements)
        {
            var cashlessItems = new List<CashlessItem>();
            // Uses each element's full text value, including descendant text, cut at every
            // "CASHLESS:" marker with empty pieces dropped; unlike the attribute fallback,
            // duplicates are kept.
            var fromContainer = elements.SelectMany(c => c.Value.Split(new string[] { "CASHLESS:" }, StringSplitOptions.RemoveEmptyEntries))
                                        .ToList();

            // The value attributes are consulted only when the element text produced no pieces;
            // only attributes containing the marker are split, and Distinct drops repeated pieces
            // so a record given on several elements is added once.
            if (!fromContainer.Any())
            {
                var fromContinue = elements.Select(c => c.GetAttribute("value")).Where(c => !c.IsNull() && c.Contains("CASHLESS:"));
                if (fromContinue.Any())
                {
                    fromContainer.AddRange(fromContinue.SelectMany(c => c.Split(new string[] { "CASHLESS:" }, StringSplitOptions.RemoveEmptyEntries)).Distinct().ToList());
                }
            }

            foreach (var item in fromContainer)
            {
                // Text before the first marker also becomes a piece here and is kept only if it
                // has more than 12 fields.
                var fields = item.Split('|');

                // Indexes up to 12 are read, so records with fewer than 13 fields are skipped.
                if (fields.Length > 12)
                {
                    // Each kept record is read at fields 0, 1, 3, 5 to 8, 10 and 12, plus 16 to 19
                    // for EMV and 24 for the AID when the record is long enough.
                    var fee = fields[7];
                    var blank = fields[0];
                    var blank2 = fields[1];
                    decimal amount;
                    // Parsed as in the gift-card reader (invariant culture, decimal point only, 0
                    // on failure); field 10 is also kept as raw text in blank5.
                    decimal.TryParse(fields[10], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount);
                    var cardType = fields[3];
                    var blank3 = fields[6];
                    var blank4 = fields[5];

                    var blank5 = fields[10];
                    var blank6 = string.Empty;
                    var blank7 = string.Empty;
                    var currency = fields[12];
                    decimal valueGiftCard;
                    decimal.TryParse(fields[8], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out valueGiftCard);
                    var isFistPass = !item.ToLower().Contains("second");
                    bool chipEms = CheckEMV(fields);

                    // The AID comes from field 24 whenever the record is that long, even without
                    // EMV data, while tag fields 19 and 17 are read only when CheckEMV found EMV
                    // data.
                    string aid = fields.Length > 24 ? fields[24] : string.Empty;
                    string rawTags = "";
                    string tags = "";

                    if (chipEms)
                    {
                        rawTags = fields.Length > 19 ? fields[19] : string.Empty;
                        tags = fields.Length > 17 ? fields[17] : string.Empty;
                    }

                    cashlessItems.Add(new CashlessItem(
                                  blank2,
                                  blank6,
                                  cardType,
                                  blank4,
                                  blank3,
                                  fee,
                                  valueGiftCard,
                                  blank5,
                                  amount,
                                  blank7,
                                  currency,
                                  blank,
                                  isFistPass,
                                  chipEms,
                                  aid,
                                  rawTags,
                                  tags));
                }
            }
            return cashlessItems;
        }

        /// <summary>
        /// EMV data counts as present when there are more than 16 fields and any of fields 16 to 18
        /// is non-empty; fields missing from the record count as empty.
        /// </summary>
        private bool CheckEMV(string[] fields)
        {
            bool chipEms = true;
            if (fields.Length <= 16)
                chipEms = false;
            else
                if (fields[16] == "" && (fields.Length <= 17 || fields[17] == "") && (fields.Length <= 18 || fields[18] == ""))
                    chipEms = false;
            return chipEms;
        }
    }

    public class SavingsReduce : Reducer<Savings>
    {
        public SavingsReduce(IMapper mapper)
            : base(mapper)
        {
        }
        protected override Savings Reduce(IEnumerable<XElement> elements)
        {
            // Only the first element is used, through its VMSavings and otherSavings child
            // elements; with no elements the result is default(Savings).
            return elements.Select(c => new Savings(c.GetElement<decimal>("VMSavings"), c.GetElement<decimal>("otherSavings"))).FirstOrDefault();
        }
    }

    public class FeeReduce : Reducer<IEnumerable<Fee>>
    {
        public FeeReduce(IMapper mapper)
            : base(mapper)
        {
        }
        protected override IEnumerable<Fee> Reduce(IEnumerable<XElement> elements)
        {
            // One Fee per element from its description and value attributes, built lazily on
            // enumeration.
            return elements.Select(c => new Fee(c.GetAttribute("description"), c.GetAttribute<decimal>("value")));
        }
    }
}
