/*
 * Reads one order element from XML into a mutable order model and exposes a cached MD5 of the
 * order's state. Parse clears the items and the hash. It then fills the plain properties and the
 * Status, Times and LanrarelDetails objects from the element's attributes and its Time child, and
 * passes any ImageBG child to OrdersInfoFactory under the order key. Items arrive separately
 * through AddItems, which also recomputes the skip-car flag. SetMultipleSides must run after
 * Parse, because it matches the side short names that Parse stored against configuration to build
 * the side text and images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.ALRIDEX.Extensions;
using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class Order
    {
        /// <summary>
        /// Owned by the order and handed out through Items as an IEnumerable. Parse clears it and
        /// AddItems appends to it.
        /// </summary>
        private readonly List<OrderItem> _items;
        /// <summary>
        /// Null means the hash must be recomputed. Parse and AddItems reset it to null whenever the
        /// hashed state changes through them.
        /// </summary>
        private string _md5;
        /// <summary>
        /// Codes read from the orderSrc attribute. Each one turns on exactly one of the Status
        /// source flags.
        /// </summary>
        private const int OrderSrcMobile = 1;
        private const int OrderSrcWeb = 2;
        private const int OrderSrcCallCenter = 3;

        /// <summary>
        /// Status, Times and LanrarelDetails are getter-only, so these instances live as long as
        /// the order and Parse fills them in place. MultipleSide can be replaced through its
        /// setter.
        /// </summary>
        public Order()
        {
            _items = new List<OrderItem>();
            Times = new OrderTime();
            Status = new OrderStatus();
            MultipleSide = new OrderMultipleSide();
            LanrarelDetails = new LanrarelOrderDetails();
        }

        public int NumberOfLines { get; set; }

        public string OrderKey { get; set; }

        public string Major { get; set; }

        public string Minor { get; set; }

        public string SaleType { get; set; }

        public string SaleTypeId { get; set; }

        public string Total { get; set; }

        public string TotalTax { get; set; }

        public string TotalAmount { get; set; }

        public string Pod { get; set; }

        public string PodImage { get; set; }

        public string TableServiceArea { get; set; }

        public string DiscountText { get; set; }

        public string RegisterNumber { get; set; }

        public string RegisterId { get; set; }

        public string OrderNumber { get; set; }

        public string OrderId { get; set; }

        public string ParkingLocation { get; set; }

        public string TableServiceZoneMsg { get; set; }

        public string ExternalOrderId { get; set; }

        public string HeldOrderCarImage { get; set; }

        public OrderStatus Status { get; }

        public string ServedEnhancedBumpByTouch { get; set; }

        public string OrbNumber { get; set; }

        public bool Prioritized { get; set; }

        public OrderMultipleSide MultipleSide { get; set; }

        public OrderTime Times { get; }

        public IEnumerable<OrderItem> Items
        {
            get { return _items; }
        }

        public string Md5
        {
            get
            {
                if (_md5 != null)
                {
                    return _md5;
                }

                // The hash is computed on first read from the state at that moment, and later
                // reads return the cached value until Parse or AddItems runs again.
                _md5 = string.Empty;
                // Because _md5 was set to the empty string just above, the serializer reads the
                // Md5 getter and gets that empty string instead of starting the computation again.
                // The resulting key is then dropped below.
                JObject jOrder = JObject.FromObject(this);
                // Timing is left out of the hash, so an order whose only change is its clock
                // values hashes the same. Any other public property, including Status, LanrarelDetails
                // and Items, changes the hash.
                jOrder.Remove("Times");
                jOrder.Remove("Md5");
                _md5 = jOrder.ToString().ToMd5();
                return _md5;
            }
        }

        public LanrarelOrderDetails LanrarelDetails { get; }

        /// <summary>
        /// Clearing items and the hash comes first, so a reused order does not keep old lines or a
        /// hash of its previous state. Times and the side values are overwritten only when their
        /// attributes or elements are present.
        /// </summary>
        public void Parse(XElement orderElement)
        {
            _items.Clear();
            _md5 = null;
            ParseOrder(orderElement);
            ParseOrderStatus(orderElement);
            ParseOrderTimes(orderElement);
            ParseOrderLanrarelDetails(orderElement);

            XElement imageBgElement = orderElement.Element(ImageBgTag);
            if (imageBgElement != null)
            {
                StoreBackgroundPicture(imageBgElement);
            }
        }

        public void AddItems(IEnumerable<OrderItem> items)
        {
            _items.AddRange(items);
            _md5 = null;
            // Recomputed over the whole list, including items added by earlier calls. Any single
            // skip-car item marks the order.
            Status.IsSkipCar = _items.Any(i => i.IsSkipCar);
        }

        private void ParseOrder(XElement orderElement)
        {
            // Each read passes the value to use when the attribute is absent, mostly zero or the
            // empty string.
            NumberOfLines = orderElement.GetAttribute(NumberOfLinesTag, 0);
            OrderKey = orderElement.GetAttribute(KeyTag, string.Empty);
            Major = orderElement.GetAttribute(MajorTag, string.Empty);
            Minor = orderElement.GetAttribute(MinorTag, string.Empty);
            SaleType = orderElement.GetAttribute(SaleTypeTag, string.Empty);
            // An absent nSaleType is treated as 2. A number that SaleTypeIdentification defines
            // becomes that member's name, and any other number becomes the name of Other.
            int saleTypeId = orderElement.GetAttribute(SaleTypeIdTag, 2);
            SaleTypeId = Enum.IsDefined(typeof(SaleTypeIdentification), saleTypeId) ? Enum.Parse(typeof(SaleTypeIdentification), saleTypeId.ToString()).ToString() : (SaleTypeId = SaleTypeIdentification.Other.ToString());
            Total = orderElement.GetAttribute(TotalTag, string.Empty);
            TotalTax = orderElement.GetAttribute(TotalTaxTag, string.Empty);
            TotalAmount = orderElement.GetAttribute(TotalAmountTag, string.Empty);
            Pod = orderElement.GetAttribute(PodTag, string.Empty);
            TableServiceArea = orderElement.GetAttribute(TableServiceAreaTag, string.Empty);
            DiscountText = orderElement.GetAttribute(DiscountTextTag, string.Empty);
            RegisterNumber = orderElement.GetAttribute(RegisterNumberTag, string.Empty);
            RegisterId = orderElement.GetAttribute(RegisterIdTag, string.Empty);
            OrderNumber = orderElement.GetAttribute(OrderNumberTag, string.Empty);
            OrderId = orderElement.GetAttribute(OrderIdTag, string.Empty);
            ParkingLocation = orderElement.GetAttribute(ParkingLocationTag, string.Empty);
            TableServiceZoneMsg = orderElement.GetAttribute(TableServiceZoneMsgTag, string.Empty);
            ExternalOrderId = orderElement.GetAttribute(ExternalOrderIdTag, string.Empty);
            ServedEnhancedBumpByTouch = orderElement.GetAttribute(ServedEnhancedBumpByTouchTag, string.Empty);
            OrbNumber = orderElement.GetAttribute(OrbNumberTag, string.Empty);
            // Unlike the other flags, the fallback text here is "true" rather than empty, so a
            // missing prioritized attribute is read as "true".
            Prioritized = orderElement.GetAttribute(PrioritizedTag, "true").ToAlridexBoolean();
        }

        private void ParseOrderStatus(XElement orderElement)
        {
            Status.Code = orderElement.GetAttribute(StatusCodeTag, 0);
            Status.Description = orderElement.GetAttribute(StatusTag, string.Empty);
            Status.TrackStatus = orderElement.GetAttribute(TrackStatusTag, string.Empty);
            Status.ItemsChangedAfterServed = orderElement.GetAttribute(ItemsChgAfterServedTag, string.Empty).ToAlridexBoolean();
            Status.IsInsertedOrder = orderElement.GetAttribute(IsInsertedOrderTag, string.Empty).ToAlridexBoolean();
            Status.IsSwapOrder = orderElement.GetAttribute(IsSwapOrder, string.Empty).ToAlridexBoolean();
            Status.IsRunnerComplete = orderElement.GetAttribute(IsComplete, string.Empty).ToAlridexBoolean();
            Status.IsRunnerHeld = orderElement.GetAttribute(IsRunnerHeld, string.Empty).ToAlridexBoolean();
            Status.IsModified = orderElement.GetAttribute(IsModifiedTag, string.Empty).ToAlridexBoolean();
            Status.IsVoid = orderElement.GetAttribute(IsVoidTag, string.Empty).ToAlridexBoolean();
            Status.CanBeSelected = orderElement.GetAttribute(CanBeSelectedTag, string.Empty).ToAlridexBoolean();
            Status.CanBeRunnerSelected = orderElement.GetAttribute(CanBeRunnerSelectedTag, string.Empty).ToAlridexBoolean();
            Status.IsInitiated = orderElement.GetAttribute(IsInitiatedTag, string.Empty).ToAlridexBoolean();
            Status.ChangedKsGroup = orderElement.GetAttribute(ChangedKsGroup, string.Empty).ToAlridexBoolean();
            // The flag comes from the stall number attribute's text as read by ToAlridexBoolean, not
            // from a separate boolean attribute.
            Status.IsCurbside = orderElement.GetAttribute(CurbsideStallNumberTag, string.Empty).ToAlridexBoolean();

            // A missing attribute gives 0, which leaves all three flags false. Values 1, 2 and 3
            // set only the mobile, web or call-center flag.
            int orderSrc = orderElement.GetAttribute(OrderSrcTag, 0);
            Status.IsMobile = orderSrc == OrderSrcMobile;
            Status.IsWeb = orderSrc == OrderSrcWeb;
            Status.IsCallCenter = orderSrc == OrderSrcCallCenter;

            // A code that parses as a whole number goes to SetSideNumber, for example " 3 " after
            // trimming becomes 3. Any other text is split on single spaces, so "L R" gives the
            // short names L and R. If the attribute is missing or blank, the side values from
            // before are kept.
            string sideCode = orderElement.GetAttribute<string>(SideCodeTag, null);
            if (!string.IsNullOrWhiteSpace(sideCode))
            {
                sideCode = sideCode.Trim();
                int sideNumber;
                if (int.TryParse(sideCode, out sideNumber))
                {
                    Status.SetSideNumber(sideNumber);
                }
                else
                {
                    Status.SideShortNames = sideCode.Split(' ');
                }
            }
        }

        private void ParseOrderTimes(XElement orderElement)
        {
            // Without a Time child the method returns early and every Times value stays as it was.
            // Attributes missing inside Time become 0.
            XElement timeElement = orderElement.Element(TimeTag);
            if (timeElement == null)
            {
                return;
            }
            Times.Start = timeElement.GetAttribute(StartTag, default(long));
            Times.WaitStart = timeElement.GetAttribute(WaitStartTag, default(long));
            Times.Serve = timeElement.GetAttribute(ServeTag, default(long));
            Times.LanrarelStartTime = timeElement.GetAttribute(LanrarelStartTimeTag, default(long));
        }

        private void ParseOrderLanrarelDetails(XElement orderElement)
        {
            LanrarelDetails.Area = orderElement.GetAttribute(LanrarelAreaTag, 0);
            // The raw id is normalized by ValidTableTagId before it is stored.
            LanrarelDetails.TableTagId = ValidTableTagId(orderElement.GetAttribute(TableTagIdTag, string.Empty));
            LanrarelDetails.IsDeliveryEarly = orderElement.GetAttribute(IsDeliveryEarlyTag, string.Empty).ToAlridexBoolean();
            LanrarelDetails.IsOrderReady = orderElement.GetAttribute(IsOrderReadyTag, string.Empty).ToAlridexBoolean();
            LanrarelDetails.IsAlertCell = orderElement.GetAttribute(IsLanrarelAlertCellTag, string.Empty).ToAlridexBoolean();
            LanrarelDetails.AlertCellTitle = orderElement.GetAttribute(LanrarelAlertCellTitleTag, string.Empty);
            LanrarelDetails.AlertCellBackgroundColor = orderElement.GetAttribute(LanrarelAlertCellBackgroundColorTag, string.Empty);
            LanrarelDetails.DisplayAlertColorBeforeAlert = orderElement.GetAttribute(LanrarelDisplayAlertColorBeforeAlertTag, string.Empty);
            LanrarelDetails.DisplayAlertMsgKey = orderElement.GetAttribute(LanrarelDisplayAlertMsgKeyTag, string.Empty);
            LanrarelDetails.DisplayAlertColorOnAlert = orderElement.GetAttribute(LanrarelDisplayAlertColorOnAlertTag, string.Empty);
            // A missing attribute reads as 0, which the check below treats as no color-change
            // time.
            long timeToChangeColorMillis = orderElement.GetAttribute(LanrarelTimeToChangeColorTag, default(long));
            if (timeToChangeColorMillis > 0)
            {
                // Converts milliseconds counted from the Unix epoch into a UTC DateTime. The span
                // is added to the start of 1970. For example, 86,400,000 ms is one day, giving the
                // second day of 1970. Zero or negative values leave TimeToChangeColor unchanged.
                LanrarelDetails.TimeToChangeColor = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timeToChangeColorMillis);
            }
        }

        /// <summary>
        /// Drops a trailing empty part after the first dash. "12-" and "12- " give "12", "-" gives
        /// the empty string, and "12-3" or "12-3-" come back unchanged, because only the second
        /// segment is checked. Blank input gives the empty string.
        /// </summary>
        private string ValidTableTagId(string tableTagIdTag)
        {
            if (string.IsNullOrWhiteSpace(tableTagIdTag))
            {
                return string.Empty;
            }

            var splittedTableTagId = tableTagIdTag.Split('-');
            if (splittedTableTagId.Length > 1 && string.IsNullOrWhiteSpace(splittedTableTagId[1]))
            {
                return splittedTableTagId[0];
            }

            return tableTagIdTag;
        }

        private void StoreBackgroundPicture(XElement imageBgElement)
        {
            OrdersInfoFactory.StoreBackgroundImage(OrderKey, new XCData(imageBgElement.Value).Value);
        }

        /// <summary>
        /// Depends on Status.SideShortNames filled by Parse. If there are no short names or no
        /// configs, the method returns and MultipleSide keeps its previous text and images.
        /// </summary>
        public void SetMultipleSides(IEnumerable<MultipleSideConfig> multipleSideConfigs)
        {
            // Turns the configs into an array once, reusing the same array if one was passed, so
            // the lookups inside the loop do not enumerate the source again for every short name.
            MultipleSideConfig[] multipleSideConfigsArr = multipleSideConfigs as MultipleSideConfig[] ?? multipleSideConfigs.ToArray();
            if (!Status.SideShortNames.Any() || !multipleSideConfigsArr.Any())
            {
                return;
            }

            var orderSides = new List<MultipleSideConfig>();

            // Each short name picks the first config that lists it, and a config is kept only once
            // by Number. For example, short names A and B that both belong to config 1 give one
            // side. Sides stay in the order their first short name appears.
            Status.SideShortNames.Each(shortName =>
            {
                MultipleSideConfig orderSide = multipleSideConfigsArr.FirstOrDefault(multipleSideConfig => multipleSideConfig.ShortNames.Contains(shortName));
                if (orderSide != null && orderSides.All(os => os.Number != orderSide.Number))
                {
                    orderSides.Add(orderSide);
                }
            });

            string multipleSideText = string.Empty;
            var multipleSideImages = new List<string>();

            orderSides.Each(orderSide =>
            {
                if (!string.IsNullOrWhiteSpace(orderSide.Text))
                {
                    // Side texts are joined with no separator, so the texts X and Y give "XY".
                    // Blank texts and images are skipped.
                    multipleSideText += orderSide.Text;
                }

                if (!string.IsNullOrWhiteSpace(orderSide.Image))
                {
                    multipleSideImages.Add(orderSide.Image);
                }
            });

            MultipleSide.Text = multipleSideText;
            MultipleSide.Images = multipleSideImages;
        }

        /// <summary>
        /// Attribute names read from the order element itself, except TimeTag and ImageBgTag, which
        /// name child elements.
        /// </summary>
        private static readonly XName NumberOfLinesTag = "numberOfLines";
        private static readonly XName KeyTag = "key";
        private static readonly XName MajorTag = "major";
        private static readonly XName MinorTag = "minor";
        private static readonly XName SaleTypeTag = "saleType";
        private static readonly XName SaleTypeIdTag = "nSaleType";
        private static readonly XName SideCodeTag = "sideCode";
        private static readonly XName TotalTag = "total";
        private static readonly XName TotalTaxTag = "totalTax";
        private static readonly XName TotalAmountTag = "totalAmount";
        private static readonly XName PodTag = "pod";
        private static readonly XName TableServiceAreaTag = "tableServiceArea";
        private static readonly XName DiscountTextTag = "discountText";
        private static readonly XName RegisterNumberTag = "registerNumber";
        private static readonly XName OrderIdTag = "orderId";
        private static readonly XName ParkingLocationTag = "parkingLocation";
        private static readonly XName ExternalOrderIdTag = "externalOrderId";
        private static readonly XName RegisterIdTag = "registerId";
        private static readonly XName OrderNumberTag = "orderNumber";

        private static readonly XName StatusCodeTag = "statusCode";
        private static readonly XName StatusTag = "status";
        private static readonly XName TrackStatusTag = "trackStatus";
        private static readonly XName ItemsChgAfterServedTag = "itemsChgAfterServed";
        private static readonly XName IsInsertedOrderTag = "isInsertedOrder";
        private static readonly XName IsSwapOrder = "isSwapOrder";
        private static readonly XName IsComplete = "isComplete";
        private static readonly XName IsRunnerHeld = "isRunnerHeld";
        private static readonly XName IsModifiedTag = "isModified";
        private static readonly XName IsVoidTag = "isVoid";
        private static readonly XName CanBeSelectedTag = "canBeSelected";
        private static readonly XName CanBeRunnerSelectedTag = "canBeRunnerSelected";
        private static readonly XName IsInitiatedTag = "isInitiated";
        private static readonly XName ChangedKsGroup = "changedKsGroup";

        private static readonly XName TimeTag = "Time";
        /// <summary>
        /// These three, together with LanrarelStartTimeTag, are read from the Time child element,
        /// not from the order element.
        /// </summary>
        private static readonly XName StartTag = "start";
        private static readonly XName WaitStartTag = "waitStart";
        private static readonly XName ServeTag = "serve";

        private static readonly XName ImageBgTag = "ImageBG";

        private static readonly XName TableServiceZoneMsgTag = "tableServiceZoneMsg";
        private static readonly XName LanrarelStartTimeTag = "LANRARELStartTime";

        private static readonly XName LanrarelAreaTag = "LANRARELArea";
        private static readonly XName TableTagIdTag = "tableTagId";
        private static readonly XName IsDeliveryEarlyTag = "isDeliveryEarly";
        private static readonly XName IsOrderReadyTag = "isOrderReady";
        private static readonly XName IsLanrarelAlertCellTag = "isLANRARELAlertCell";
        private static readonly XName LanrarelAlertCellTitleTag = "LANRARELAlertCellTitle";
        private static readonly XName LanrarelAlertCellBackgroundColorTag = "LANRARELAlertCellBackgroundColor";
        private static readonly XName LanrarelDisplayAlertColorBeforeAlertTag = "LANRARELDisplayAlertColorBeforeAlert";
        private static readonly XName LanrarelDisplayAlertMsgKeyTag = "LANRARELDisplayAlertMsgKey";
        private static readonly XName LanrarelDisplayAlertColorOnAlertTag = "LANRARELDisplayAlertColorOnAlert";
        private static readonly XName LanrarelTimeToChangeColorTag = "LANRARELTimeToChangeColor";
        /// <summary>
        /// Public, unlike most of the names here. Within this class it feeds Status.IsCurbside.
        /// </summary>
        public static readonly XName CurbsideStallNumberTag = "curbsideStallNumber";
        public static readonly XName ServedEnhancedBumpByTouchTag = "servedEnhancedBumpByTouch";
        private static readonly XName OrbNumberTag = "orbNumber";
        private static readonly XName PrioritizedTag = "prioritized";

        /// <summary>
        /// Its value is compared against the OrderSrc constants to set the mobile, web and
        /// call-center flags.
        /// </summary>
        public static readonly XName OrderSrcTag = "orderSrc";
    }
}
