using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PromotionEngine.Core.Exceptions;
using PromotionEngine.Core.Templates;
using PromotionEngine.Core.Validators;

namespace PromotionEngine.Core
{
    /// <summary>
    /// Assembles a promotion XML element step by step: setters validate and store conditions, an
    /// optional template and its parameters, and Build turns them into one Promotion element.
    /// Setters whose names begin with Add append to a list, and those beginning with Set replace
    /// it. Setters that return void (SetFirstNCustomersCondition, SetAsExclusive, SetAsManual,
    /// SetRedemptionMode) can't be chained.
    /// </summary>
    public class PromotionBuilder
    {
        private readonly Dictionary<string, string> _parameters;
        private List<string> _saleTypes;
        private DateRange _range;
        private List<string> _pods;
        private List<string> _otps;
        private List<TimeDayThreshold> _timeDayThresholds;
        private List<string> _dayParts;
        private TimeFrame _timeFrame;
        private List<string> _dates;
        private XElement _template;
        private SaleAmountSetUp _saleAmount;
        private ItemQuantitySetUp _itemQuantity;
        private int? _allowedQty;
        private string _barCode;
        /// <summary>
        /// Holds the redemptionMode attribute read from the template; CreatePromotion fills it
        /// during Build, and GetRedemptionMode reads it right after.
        /// </summary>
        internal RedemptionMode? _templateRedemptionMode;
        /// <summary>
        /// Mode asked for through SetRedemptionMode; GetRedemptionMode throws if the mode it
        /// derives from the conditions differs from this one.
        /// </summary>
        private RedemptionMode? _redemptionMode;
        private bool _exclusive;
        private bool _validOnDates;
        /// <summary>
        /// Maximum count for the TransactionCount condition; when it is null, no TransactionCount
        /// element is written.
        /// </summary>
        private int? _nCustomers;
        private bool _forceRedemptionModeToManual;
        private TimeRange? _nCustomersTimeRange;
        private DateTime? _nCustomersStartDate;
        private List<int> _tenderTypes;
        private bool _advertisable;
        private string _i18n;
        /// <summary>
        /// Defaults to true, so the countTowardsPromotionLimit attribute is written as true unless
        /// it is turned off explicitly.
        /// </summary>
        private bool _countTowardsPromotionLimit = true;

        /// <summary>
        /// Template catalogues are parsed once, when the type is first used; a malformed resource
        /// makes the type initializer fail and the class becomes unusable.
        /// </summary>
        internal static readonly XElement TemplatesAny = XElement.Parse(Templates.Templates.templates_any);
        internal static readonly XElement TemplatesReducedPrice = XElement.Parse(Templates.Templates.templates_reducedprice);
        internal static readonly XElement TemplatesProductSwap = XElement.Parse(Templates.Templates.templates_productswap);
        internal static readonly XElement TemplatesLegacy = XElement.Parse(Templates.Templates.templates_legacy);

        /// <summary>
        /// Matches ${name} placeholders; group 1 captures everything up to the first closing brace,
        /// so "${a}b}" captures only "a".
        /// </summary>
        private static readonly Regex ParameterRegex = new Regex(@"\$\{([^}]+)\}", RegexOptions.Compiled);

        public PromotionBuilder()
        {
            _parameters = new Dictionary<string, string>();
            _saleTypes = new List<string>();
            _pods = new List<string>();
            _otps = new List<string>();
            _timeDayThresholds = new List<TimeDayThreshold>();
            _dayParts = new List<string>();
            _dates = new List<string>();
            _tenderTypes = new List<int>();
        }

        public PromotionBuilder SetDateRangeCondition(DateTime from, DateTime to)
        {
            // Equal dates are allowed, which gives a one-day range; only from later than to is
            // rejected.
            if (@from > to)
                throw new ArgumentException("The initial date should not be greater than the final date.");

            _range = new DateRange {From = @from, To = to};
            return this;
        }

        public PromotionBuilder SetSaleAmountCondition(SaleAmountSetUp saleAmount)
        {
            // saleAmount must not be null, and its Minimum must be present and strictly positive,
            // so a Minimum of 0 is rejected.
            if (!saleAmount.Minimum.HasValue)
                throw new ArgumentException("There should be a minimum value.");

            if (saleAmount.Minimum.Value <= 0)
                throw new ArgumentException("The minimum value should be greater than the zero.");

            _saleAmount = saleAmount;
            return this;
        }

        /// <summary>
        /// Returns all templates upon a parameter that inform wether the templates allows reduced price action to be defined or not
        /// </summary>
        /// <param name="reducedPrice"></param>
        /// <returns></returns>
        public static IEnumerable<PromotionTemplateInfo> GetTemplateList(bool reducedPrice)
        {
            // Every template in the "any" catalogue is always included, and the flag picks either
            // the reduced-price or the product-swap set to add; legacy templates are never listed.
            var templates = TemplatesAny.Elements().Select(template => new PromotionTemplateInfo(template));

            if (reducedPrice)
                return templates.Concat(TemplatesReducedPrice.Elements().Select(template => new PromotionTemplateInfo(template)));
            else
                return templates.Concat(TemplatesProductSwap.Elements().Select(template => new PromotionTemplateInfo(template)));
        }


        /// <summary>
        /// Returns templates details
        /// </summary>
        /// <param name="id">This is not the same ID from template create on promotion. This was defined on xml configuration to not violate the legacy build.</param>
        /// <returns></returns>
        public static PromotionTemplateDetails GetTemplateById(string id)
        {
            // Catalogues are searched in a fixed order (any, reduced price, product swap, legacy),
            // and the first one that holds the id wins. Single throws if an id appears twice
            // inside one catalogue, and an element without an id attribute throws, because
            // Attribute returns null.
            if (TemplatesAny.Elements().Any(el => el.Attribute("id").Value == id))
                return new PromotionTemplateDetails(TemplatesAny.Elements().Single(el => el.Attribute("id").Value == id));

            if (TemplatesReducedPrice.Elements().Any(el => el.Attribute("id").Value == id))
                return new PromotionTemplateDetails(TemplatesReducedPrice.Elements().Single(el => el.Attribute("id").Value == id));

            if (TemplatesProductSwap.Elements().Any(el => el.Attribute("id").Value == id))
                return new PromotionTemplateDetails(TemplatesProductSwap.Elements().Single(el => el.Attribute("id").Value == id));

            if (TemplatesLegacy.Elements().Any(el => el.Attribute("id").Value == id))
                return new PromotionTemplateDetails(TemplatesLegacy.Elements().Single(el => el.Attribute("id").Value == id));

            return null;
        }


        /// <summary>
        /// Return the RedemptionMode value
        /// </summary>
        /// <param name="promotion">Promotion element</param>
        /// <returns>Defined RedemptionMode if the attribute exists otherwise RedemptionMode.OnTotal</returns>
        public static RedemptionMode GetRedemptionModeValueFrom(XElement promotion)
        {
            // A missing attribute falls back to OnTotal; Enum.Parse is case-sensitive and throws
            // on a name that isn't a RedemptionMode member.
            var redemptionMode = promotion.Attribute("redemptionMode");

            if (redemptionMode == null)
                return RedemptionMode.OnTotal;
            else
                return (RedemptionMode)Enum.Parse(typeof(RedemptionMode), redemptionMode.Value);
        }


        public PromotionBuilder SetItemQuantityCondition(ItemQuantitySetUp itemQuantity)
        {
            // Zero passes the check, and only negatives are rejected; a null bound skips its
            // check. For example, Minimum 2 with Maximum 1 fails the third test, while Minimum 2
            // with no Maximum is accepted.
            if (itemQuantity.Minimum != null && itemQuantity.Minimum < 0)
                throw new ArgumentException("The minimum value should be greater than the zero.");

            if (itemQuantity.Maximum != null && itemQuantity.Maximum < 0)
                throw new ArgumentException("The maximum value should be greater than the zero.");

            if (itemQuantity.Maximum != null && itemQuantity.Minimum != null &&
                itemQuantity.Maximum < itemQuantity.Minimum)
                throw new ArgumentException("The maximum value cannot be lower than minimum value");

            _itemQuantity = itemQuantity;

            return this;
        }

        public PromotionBuilder AddSaleTypeCondition(string saleTypeName)
        {
            if (string.IsNullOrWhiteSpace(saleTypeName))
                throw new ArgumentException("The Sale Type Name should not be null or empty.");

            _saleTypes.Add(saleTypeName);

            return this;
        }

        /// <summary>
        /// Replaces the whole sale-type list; if the argument is already a List&lt;string&gt;, it
        /// is stored by reference, so later changes to the caller's list show up in the built
        /// promotion.
        /// </summary>
        public PromotionBuilder SetSaleTypesCondition(IEnumerable<string> tenderTypeNames)
        {
            var validSaleTypes = tenderTypeNames as List<string> ?? tenderTypeNames.ToList();

            // Every entry is checked before the list is stored, so one blank name leaves the
            // earlier list untouched.
            if (validSaleTypes.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException("The Sale Type Name should not be null or empty.");

            _saleTypes = validSaleTypes;

            return this;
        }


        public PromotionBuilder AddPodCondition(string podType)
        {
            if (string.IsNullOrWhiteSpace(podType))
                throw new ArgumentException("The pod type should not be null or empty.");

            _pods.Add(podType);

            return this;
        }

        /// <summary>
        /// Same replace-by-reference behavior as SetSaleTypesCondition, applied to POD types.
        /// </summary>
        public PromotionBuilder SetPodsCondition(IEnumerable<string> podTypes)
        {
            var validPodTypes = podTypes as List<string> ?? podTypes.ToList();

            if (validPodTypes.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException("The pod type should not be null or empty.");

            _pods = validPodTypes;

            return this;
        }


        public PromotionBuilder AddOrderTakerPlatformCondition(string orderTakerPlatformName)
        {
            if (string.IsNullOrWhiteSpace(orderTakerPlatformName))
                throw new ArgumentException("The Order Taker Platform name should not be null or empty.");

            _otps.Add(orderTakerPlatformName);

            return this;
        }

        /// <summary>
        /// Same replace-by-reference behavior as SetSaleTypesCondition, applied to order taker
        /// platform names.
        /// </summary>
        public PromotionBuilder SetOrderTakerPlatformsCondition(IEnumerable<string> orderTakerPlatformNames)
        {
            var validOtps = orderTakerPlatformNames as List<string> ?? orderTakerPlatformNames.ToList();

            if (validOtps.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException("The Order Taker Platform name should not be null or empty.");

            _otps = validOtps;

            return this;
        }

        public PromotionBuilder AddTimeDayThreshold(TimeDayThreshold timeDayThreshold)
        {
            // A threshold needs a day, and needs either AllDay or at least one time frame; every
            // frame present is checked for valid From and To values, even when AllDay is true.
            var validator = new HourOfDayValidator();

            if (timeDayThreshold == null)
                throw new ArgumentException("The TimeDayThreshold value should not be null.");

            if (!timeDayThreshold.DayOfWeek.HasValue)
                throw new ArgumentException("The TimeDayThreshold value must have a valid DayOfWeek.");

            if (!timeDayThreshold.AllDay && !timeDayThreshold.TimeFrames.Any())
                throw new ArgumentException("The TimeDayThreshold value must have a valid TimeFrame or AllDay must be true.");

            if (timeDayThreshold.TimeFrames.Any(
                  timeFrame => !validator.ValidateValue(timeFrame.From) || !validator.ValidateValue(timeFrame.To)))
                throw new ArgumentException("The TimeFrame must have valid values for From and To properties");

            _timeDayThresholds.Add(timeDayThreshold);

            return this;
        }

        public PromotionBuilder SetTimeDayThresholds(IEnumerable<TimeDayThreshold> timeDayThresholds)
        {
            var validator = new HourOfDayValidator();
            // Every check runs over the whole list before any of it is stored, so an invalid entry
            // leaves the earlier thresholds in place.
            var validTimeDayThresholds = timeDayThresholds as List<TimeDayThreshold> ?? timeDayThresholds.ToList();

            if (validTimeDayThresholds.Any( timeDayThreshold => timeDayThreshold == null))
                throw new ArgumentException("The TimeDayThreshold value should not be null.");

            if (validTimeDayThresholds.Any(timeDayThreshold => !timeDayThreshold.DayOfWeek.HasValue))
                throw new ArgumentException("The TimeDayThreshold value must have a valid DayOfWeek.");

            if (validTimeDayThresholds.Any(timeDayThreshold => !timeDayThreshold.AllDay && !timeDayThreshold.TimeFrames.Any()))
                throw new ArgumentException("The TimeDayThreshold value must have a valid TimeFrame or AllDay must be true.");

            if (validTimeDayThresholds.Any(timeDayThreshold => timeDayThreshold.TimeFrames.Any(
                  timeFrame => !validator.ValidateValue(timeFrame.From) || !validator.ValidateValue(timeFrame.To))))
                throw new ArgumentException("The TimeFrame must have valid values for From and To properties");

            _timeDayThresholds = validTimeDayThresholds;

            return this;
        }

        public PromotionBuilder AddDayPartCondition(string dayPartName)
        {
            if (string.IsNullOrWhiteSpace(dayPartName))
                throw new ArgumentException("The daypart name should not be null or empty.");

            _dayParts.Add(dayPartName);

            return this;
        }

        public PromotionBuilder SetDayPartsCondition(IEnumerable<string> dayPartNames)
        {
            // Same replace-by-reference behavior as SetSaleTypesCondition, applied to daypart
            // names.
            List<string> validDayPartNames = dayPartNames as List<string> ?? dayPartNames.ToList();

            if (validDayPartNames.Any(string.IsNullOrWhiteSpace))
                throw new ArgumentException("The daypart name should not be null or empty.");

            _dayParts = validDayPartNames;

            return this;
        }

        public PromotionBuilder SetTimeFrame(TimeFrame timeframe)
        {
            // This single time frame becomes a standalone HourOfDay condition, separate from the
            // per-day frames that time/day thresholds carry.
            var validator = new HourOfDayValidator();

            if (timeframe == null)
                throw new ArgumentException("The timeframe should not be null or empty.");

            if (!validator.ValidateValue(timeframe.From) || !validator.ValidateValue(timeframe.To))
                throw new ArgumentException("The TimeFrame must have valid values for From and To properties");

            _timeFrame = timeframe;

            return this;
        }

        /// <summary>
        /// Defines that the promotion should be valid for first n customers within a timerange.
        /// Default is daily timerange.
        /// </summary>
        /// <param name="n">First n customer that bought a product item related to promotion.</param>
        /// <param name="timeRange">Timerange. Default is daily.</param>
        /// <param name="startDate">Paramater is mandatory only if <param name="timeRange"> equals to Arbitrary.</param>
        public void SetFirstNCustomersCondition(int n, TimeRange timeRange=TimeRange.Daily, DateTime? startDate=null)
        {
            // n itself is not range-checked, and any startDate given is stored and later written
            // even when the range is not Arbitrary.
            _nCustomers = n;
            _nCustomersTimeRange = timeRange;

            if (timeRange == TimeRange.Arbitrary && !startDate.HasValue)
                throw new ArgumentException("The startDate is mandatory for timeRange equals to Arbitrary.");

            _nCustomersStartDate = startDate;
        }

        public PromotionBuilder SetDateSetCondition(IEnumerable<DateTime> dates, bool validOnDates=true)
        {
            // Dates are kept as invariant yyyy-MM-dd text, so time-of-day parts are dropped;
            // MountDateSetCondition joins them with '|'. Passing validOnDates as false turns the
            // set into an exclusion list.
            _dates = dates.Select(date => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).ToList();
            _validOnDates = validOnDates;
            return this;
        }

        public PromotionBuilder SetTemplate(XElement template)
        {
            //remove namespace definition
            foreach (var element in template.DescendantsAndSelf())
            {
                element.Name = element.Name.LocalName;             
                element.ReplaceAttributes(element.Attributes().Where(c => !c.IsNamespaceDeclaration).Select(c => new XAttribute(c.Name.LocalName, c.Value)));
            }

            _template = template;

            return this;
        }

        public PromotionBuilder SetParameter(string parameterName, string parameterValue)
        {
            // Dictionary.Add throws on a duplicate parameter name or a null name, so each
            // parameter can be set only once per builder.
            _parameters.Add(parameterName, parameterValue);
            return this;
        }

        public PromotionBuilder SetAllowedQuantity(int allowedQty)
        {
            // Values below 1 are rejected; once set, the value is written as the allowedQty
            // attribute in invariant form.
            if (allowedQty < 1)
                throw new ArgumentException("The value for allowedQty attribute should be greater than zero.");

            _allowedQty = allowedQty;
            return this;
        }

        public PromotionBuilder SetBarCode(string barCode)
        {
            // No validation here; a blank barcode is simply not written, and a non-blank one can
            // push GetRedemptionMode to Manual.
            _barCode = barCode;
            return this;
        }

        public void SetAsExclusive(bool exclusive = true)
        {
            _exclusive = exclusive;
        }

        public void SetAsManual()
        {
            // Forcing Manual takes priority over every other rule in GetRedemptionMode.
            _forceRedemptionModeToManual = true;
        }

        public PromotionBuilder SetAsAdvertisable(bool advertisable = true)
        {
            _advertisable = advertisable;
            return this;
        }

        public PromotionBuilder SetI18N(string i18n)
        {
            // Rejects null, empty and whitespace-only values; the stored value is not written by
            // Build.
            if (string.IsNullOrWhiteSpace(i18n))
                throw new ArgumentException("The value for i18n is null or empty.");

            _i18n = i18n;
            return this;
        }

        public PromotionBuilder SetCountTowardsPromotionLimit(bool value)
        {
            _countTowardsPromotionLimit = value;
            return this;
        }

        public XElement Build(long id)
        {
            // CreatePromotion must run before GetRedemptionMode, because it fills
            // _templateRedemptionMode from the template.
            if (id <= 0)
                throw new ArgumentException("The promotion must be greater than zero");

            XElement result = CreatePromotion();
            result.SetAttributeValue("id", id);

            if (_allowedQty.HasValue)
                result.SetAttributeValue("allowedQty", _allowedQty.Value.ToString(CultureInfo.InvariantCulture));

            if (!string.IsNullOrWhiteSpace(_barCode))
                result.SetAttributeValue("barcode", _barCode);

            RedemptionMode? redemptionModeToSet = GetRedemptionMode();

            if (redemptionModeToSet.HasValue)
                result.SetAttributeValue("redemptionMode", redemptionModeToSet.Value.ToString());

            // Either the template's substituted Conditions element or a fresh empty one; condition
            // elements from the builder are appended after any that the template already holds, in
            // the fixed order below.
            var conditionsContainer = result.Element("Conditions");

            MountDateCondition(conditionsContainer);
            MountSaleTypeCondition(conditionsContainer);
            MountPodCondition(conditionsContainer);
            MountOrderTakerPlatformCondition(conditionsContainer);
            MountSaleAmountCondition(conditionsContainer);
            MountItemQuantityCondition(conditionsContainer);
            MountTimeDayThreshold(conditionsContainer);
            MountDayPartCondition(conditionsContainer);
            MountHourOfDayCondition(conditionsContainer);
            MountDateSetCondition(conditionsContainer);
            MountTransactionCount(conditionsContainer);
            MountTenderTypeCondition(conditionsContainer);

            return result;
        }

        private RedemptionMode? GetRedemptionMode()
        {
            // Precedence starts with the template mode, and an explicit SetRedemptionMode value
            // overrides it; the chain below then may replace the result based on the stored
            // conditions.
            RedemptionMode? result = _templateRedemptionMode;

            if (_redemptionMode.HasValue)
            {
                result = _redemptionMode;
            }

            // For example, with template mode OnItemSold and a sale amount set, the result becomes
            // OnTotal; with template mode OnTotal and tender type 3 added, the second branch is
            // skipped, because OnTotal is not OnItemSold, and the third gives OnTender. With
            // nothing set and no matching condition, the result stays null, and Build writes no
            // redemptionMode attribute.
            if (_forceRedemptionModeToManual)
            {
                result = RedemptionMode.Manual;
            } else if ((!result.HasValue || result.Value == RedemptionMode.OnItemSold) && (_saleAmount != null || _itemQuantity != null || _saleTypes.Any()))
            {
                result = RedemptionMode.OnTotal;
            }
            else if ((!result.HasValue || result.Value != RedemptionMode.Manual) && _tenderTypes.Any())
            {
                result = RedemptionMode.OnTender;
            }
            else if ((!result.HasValue || result.Value != RedemptionMode.Manual) && !string.IsNullOrWhiteSpace(_barCode))
            {
                result = RedemptionMode.Manual;
            }
         
            // An explicit mode that disagrees with the derived one is an error rather than being
            // silently replaced. For example, SetRedemptionMode(OnItemSold) plus a sale amount
            // derives OnTotal and throws.
            if (_redemptionMode.HasValue && result.HasValue && _redemptionMode != result)
            {
                throw new InvalidRedemptionModeException($"The redemption mode {_redemptionMode} can't be used on this promotion, you should use {result}.");
            }

            return result;
        }

        private XElement CreatePromotion()
        {
            var promotion = new XElement("Promotion");

            // Without a template, the method returns here, so the exclusive and
            // countTowardsPromotionLimit attributes are only written when a template is set.
            if (_template == null)
            {
                promotion.Add(new XElement("Conditions"));
                return promotion;
            }
            else
            {
                // PunchCardConditions is optional, but more than one throws; Conditions and
                // Actions must each appear exactly once, or Single throws.
                var punchCardConditionsElement = _template.Elements("PunchCardConditions").SingleOrDefault();
                var conditionsElement = _template.Elements("Conditions").Single();
                var actionsElement = _template.Elements("Actions").Single();

                // Validation runs before substitution because it writes default values into
                // _parameters, which the replacements below then use.
                ValidateTemplateParameters(_template, _parameters);

                if (punchCardConditionsElement != null)
                    promotion.Add(ReplaceParametersOnElement(punchCardConditionsElement, _parameters));
                promotion.Add(ReplaceParametersOnElement(conditionsElement, _parameters));
                promotion.Add(ReplaceParametersOnElement(actionsElement, _parameters));

               
                var redemptionModeAttribute = _template.Attribute("redemptionMode");

                if (redemptionModeAttribute != null)
                    _templateRedemptionMode = (RedemptionMode)Enum.Parse(typeof(RedemptionMode), redemptionModeAttribute.Value);

                var typeAttribute = _template.Attribute("type");
                if (typeAttribute != null)
                    promotion.SetAttributeValue("type", typeAttribute.Value);
            }

            promotion.SetAttributeValue("exclusive", _exclusive);
            promotion.SetAttributeValue("countTowardsPromotionLimit", _countTowardsPromotionLimit);

            return promotion;
        }

        private void MountDateSetCondition(XContainer container)
        {
            // An empty date list adds nothing. When _validOnDates is false, the DateSet is placed
            // inside a new "not" element, so the promotion applies on every date except those
            // listed.
            if (!_dates.Any())
                return;

            XContainer reference = container;
            if (!_validOnDates)
            {
                reference = new XElement("not");
                container.Add(reference);
            }

            var dateSet = new XElement("DateSet");
            dateSet.SetAttributeValue("dates", string.Join("|", _dates));
            reference.Add(dateSet);
        }

        private void MountHourOfDayCondition(XContainer container)
        {
            // Writes the standalone time frame from SetTimeFrame as one HourOfDay element.
            if (_timeFrame == null)
                return;

            var timeFrame = new XElement("HourOfDay");
            timeFrame.SetAttributeValue("from", _timeFrame.From);
            timeFrame.SetAttributeValue("to", _timeFrame.To);

            container.Add(timeFrame);
        }

        private void MountDayPartCondition(XContainer container)
        {
            // All dayparts share one element, with names joined by '|'; for example, two names A
            // and B give name="A|B".
            if (!_dayParts.Any())
                return;

            var dayPart = new XElement("DayPart");
            dayPart.SetAttributeValue("name", string.Join("|", _dayParts));

            container.Add(dayPart);
        }

        private void MountSaleAmountCondition(XContainer container)
        {
            if (_saleAmount == null)
                return;

            var saleAmount = new XElement("SaleAmount");
            // Minimum is always present here, because SetSaleAmountCondition enforces it; the
            // flags are written as XML booleans, and excludeCodes is written only when the list is
            // non-empty.
            saleAmount.SetAttributeValue("minimum", _saleAmount.Minimum);
            saleAmount.SetAttributeValue("preTaxValidation", _saleAmount.PreTaxValidation);
            saleAmount.SetAttributeValue("includeNonProduct", _saleAmount.IncludeNonProduct);
            saleAmount.SetAttributeValue("includeEligible", _saleAmount.IncludeEligible);
            saleAmount.SetAttributeValue("includePromotional", _saleAmount.IncludePromotional);

            if (!_saleAmount.ExcludeCodes.Count().Equals(0))
                saleAmount.SetAttributeValue("excludeCodes", string.Join("|", _saleAmount.ExcludeCodes));

            container.Add(saleAmount);
        }

        private void MountItemQuantityCondition(XContainer container)
        {
            if (_itemQuantity == null)
                return;

            var saleAmount = new XElement("ItemsQuantity");

            // Each bound is written only when set, so an open-ended range leaves that attribute
            // out.
            if (_itemQuantity.Minimum.HasValue)
                saleAmount.SetAttributeValue("minimum", _itemQuantity.Minimum);

            if (_itemQuantity.Maximum.HasValue)
                saleAmount.SetAttributeValue("maximum", _itemQuantity.Maximum);

            saleAmount.SetAttributeValue("includeNonProduct", _itemQuantity.IncludeNonProduct);
            saleAmount.SetAttributeValue("includeEligible", _itemQuantity.IncludeEligible);
            saleAmount.SetAttributeValue("includePromotional", _itemQuantity.IncludePromotional);

            // Exclude codes are joined with '|' and written only when there is at least one.
            if (!_itemQuantity.ExcludeCodes.Count().Equals(0))
                saleAmount.SetAttributeValue("excludeCodes", string.Join("|", _itemQuantity.ExcludeCodes));

            container.Add(saleAmount);
        }

        private void MountOrderTakerPlatformCondition(XContainer container)
        {
            // All platform names share one element, joined by '|', as with dayparts.
            if (!_otps.Any())
                return;

            var orderTaker = new XElement("OrderTakerPlatform");
            orderTaker.SetAttributeValue("name", string.Join("|", _otps));

            container.Add(orderTaker);
        }

        private void MountPodCondition(XContainer container)
        {
            // All POD types share one element's type attribute, joined by '|'.
            if (!_pods.Any())
                return;

            var pod = new XElement("Pod");
            pod.SetAttributeValue("type", string.Join("|", _pods));

            container.Add(pod);
        }

        private void MountSaleTypeCondition(XContainer container)
        {
            // All sale type names share one element, joined by '|'. A non-empty list also makes
            // GetRedemptionMode prefer OnTotal.
            if (!_saleTypes.Any())
                return;

            var saleType = new XElement("SaleType");
            saleType.SetAttributeValue("name", string.Join("|", _saleTypes));

            container.Add(saleType);
        }

        private void MountTenderTypeCondition(XContainer container)
        {
            // Tender ids are joined with '|' into the id attribute; for example, ids 3 and 7 give
            // id="3|7".
            if (!_tenderTypes.Any())
                return;

            var tenderType = new XElement("TenderType");
            tenderType.SetAttributeValue("id", string.Join("|", _tenderTypes));

            container.Add(tenderType);
        }

        private void MountDateCondition(XContainer container)
        {
            // Only the date parts of the range are written, so any time of day on From or To is
            // dropped.
            if (_range == null)
                return;

            var date = new XElement("Date");
            date.SetAttributeValue("from", _range.From.ToString("yyyy-MM-dd"));
            date.SetAttributeValue("to", _range.To.ToString("yyyy-MM-dd"));

            container.Add(date);
        }

        private void MountTimeDayThreshold(XContainer container)
        {
            XContainer reference = container;

            // A wrapping "or" is needed only when several thresholds exist and at least one is
            // time-limited; a list of only all-day entries collapses into a single DayOfWeek
            // element. An empty list adds nothing.
            if (_timeDayThresholds.Count > 1 && !_timeDayThresholds.All(i => i.AllDay))
            {
                reference = new XElement("or");
                container.Add(reference);
            }

            // All-day entries are merged into one DayOfWeek element. For example, Monday and
            // Tuesday all-day plus Wednesday with two frames gives or(DayOfWeek
            // days="Monday|Tuesday", and(DayOfWeek Wednesday, or(HourOfDay, HourOfDay))).
            var allDayDays = _timeDayThresholds.Where(i => i.AllDay).ToArray();

            if (allDayDays.Any())
            {
                var dayOfWeek = new XElement("DayOfWeek");
                dayOfWeek.SetAttributeValue("days", string.Join("|", allDayDays.Select(i => i.DayOfWeek.ToString())));
                reference.Add(dayOfWeek);
            }

            // Each time-limited day becomes an "and" that pairs its day with its hours, so those
            // hours apply only on that day.
            foreach (var timeDayThreshold in _timeDayThresholds.Where(i => !i.AllDay))
            {
                var and = new XElement("and");
                var dayOfWeek = new XElement("DayOfWeek");
                dayOfWeek.SetAttributeValue("days", timeDayThreshold.DayOfWeek.ToString());
                and.Add(dayOfWeek);

                var or = new XElement("or");
                var timeFramesReference = and;

                // An inner "or" is added only for several frames; a single frame's HourOfDay goes
                // straight into the "and".
                if (timeDayThreshold.TimeFrames.Count() > 1)
                {
                    timeFramesReference = or;
                    and.Add(timeFramesReference);
                }

                foreach (var timeFrame in timeDayThreshold.TimeFrames)
                {
                    var hourOfDay = new XElement("HourOfDay");
                    hourOfDay.SetAttributeValue("from", timeFrame.From);
                    hourOfDay.SetAttributeValue("to", timeFrame.To);
                    timeFramesReference.Add(hourOfDay);
                }

                reference.Add(and);
            }

        }

        private void MountTransactionCount(XContainer container)
        {
            if (!_nCustomers.HasValue)
                return;

            var txCount = new XElement("TransactionCount");
            // max uses invariant formatting, and timeRange is written as the enum name.
            txCount.SetAttributeValue("max", _nCustomers.Value.ToString(CultureInfo.InvariantCulture));
            txCount.SetAttributeValue("timeRange", _nCustomersTimeRange.Value.ToString(CultureInfo.InvariantCulture));

            // startDate is written only when one was stored, which SetFirstNCustomersCondition
            // requires for the Arbitrary range.
            if (_nCustomersTimeRange.HasValue && _nCustomersStartDate.HasValue)
                txCount.SetAttributeValue("startDate", _nCustomersStartDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

            container.Add(txCount);
        }

        #region Parameter Building Stuff

        /// <summary>
        /// Replaces all parameters on an element and all children with the provided parameter dictionary
        /// </summary>
        internal static XElement ReplaceParametersOnElement(XElement element, IDictionary<string, string> parameters)
        {
            // Replacement works on the serialized text and then parses it again. Values are
            // escaped as they go in, so XML markup characters in a value stay plain text.
            element = XElement.Parse(ParameterRegex.Replace(element.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces), m =>
            {
                // Groups holds the whole match as group 0 and the name as group 1; only a group
                // whose text is a known key gets replaced. Names with no value are left as literal
                // ${name} in the output.
                var result = m.ToString();
                foreach (var g in m.Groups)
                {
                    string p;
                    if (parameters.TryGetValue(g.ToString(), out p))
                    {
                        // For example, ${discount} with discount = "5" becomes 5, and a value of
                        // a<b is inserted as a&lt;b.
                        result = result.Replace("${" + g + "}", SecurityElement.Escape(p));
                    }
                }
                return result;
            }));

            // The result is a newly parsed element, so the template element passed in is left
            // unchanged.
            return element;
        }

        /// <summary>
        /// Validates a parameter list against a template
        /// </summary>
        /// <param name="template">Template to use to get parameter list and validation rules</param>
        /// <param name="parameters">List of parameters to validate</param>
        internal static void ValidateTemplateParameters(XContainer template, IDictionary<string, string> parameters)
        {
            // A template without a Parameters child needs no parameters, and validation is
            // skipped.
            var element = template.Elements().SingleOrDefault(el => el.Name == "Parameters");
            if (element == null)
            {
                return;
            }

            // Each child needs name and type attributes and may carry defval; a missing name or
            // type throws, because Attribute returns null.
            foreach (var parameterNode in element.Elements())
            {
                var name = parameterNode.Attribute("name").Value;
                var type = parameterNode.Attribute("type").Value;
                var defaultValueAttribute = parameterNode.Attribute("defval");

                // type must name a ParameterType member, or Enum.Parse throws.
                var parameterType = (ParameterType) Enum.Parse(typeof (ParameterType), type);

                var parameter = new Parameter {Name = name, Type = parameterType};
                string parameterValue;
                // Only a null value counts as missing, so an empty string passes to the validator
                // as a supplied value.
                parameters.TryGetValue(name, out parameterValue);

                if (defaultValueAttribute == null)
                {
                    // A parameter with no default and no supplied value throws
                    // ParameterMissingException.
                    if (parameterValue == null)
                    {
                        throw new ParameterMissingException(parameter);
                    }
                }
                else
                {
                    parameter.Defval = defaultValueAttribute.Value;
                }

                // Reaching here with a null value means a default exists; it is written back into
                // the dictionary so that placeholder replacement uses it.
                if (parameterValue == null)
                {
                    parameterValue = defaultValueAttribute.Value;
                    parameters[name] = parameterValue;
                }

                // The validator class comes from the ParameterValidatorAttribute on the matching
                // ParameterType member and is created through its parameterless constructor; a
                // member without that attribute makes the [0] index throw.
                var validator = (IParameterValidator) Activator.CreateInstance(((ParameterValidatorAttribute)(typeof (ParameterType).GetMember(type)[0].GetCustomAttributes(typeof (ParameterValidatorAttribute), false)[0])).ValidatorType);

                // Validation runs against the resolved value, so defaults are checked the same way
                // as supplied values.
                validator.ValidateParameter(parameter, parameterValue);
            }
        }
        #endregion


        public PromotionBuilder AddTenderTypeCondition(int tenderTypeId)
        {
            // Zero is accepted; a non-empty tender list makes GetRedemptionMode choose OnTender
            // unless an earlier rule applies or the mode is already Manual.
            if (tenderTypeId < 0)
                throw new ArgumentException("The Tender Type Id should not be less than zero.");

            _tenderTypes.Add(tenderTypeId);

            return this;
        }

        public PromotionBuilder SetTenderTypesCondition(IEnumerable<int> tenderTypeNames)
        {
            // Same replace-by-reference behavior as SetSaleTypesCondition, applied to tender type
            // ids, and rejecting negative ids.
            var validTenderTypes = tenderTypeNames as List<int> ?? tenderTypeNames.ToList();

            if (validTenderTypes.Any(id => id < 0))
                throw new ArgumentException("The Tender Type Id should not be less than zero.");

            _tenderTypes = validTenderTypes;

            return this;
        }

        public void SetRedemptionMode(RedemptionMode redemptionMode)
        {
            // Only recorded here; the conflict check against the derived mode happens in
            // GetRedemptionMode during Build.
            _redemptionMode = redemptionMode;
        }

        /// <summary>
        /// Holds the pair stored by SetDateRangeCondition, which has already ensured that From is
        /// not after To.
        /// </summary>
        private class DateRange
        {
            public DateTime From { get; set; }
            public DateTime To { get; set; }
        }
    }
}
