using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

using ZaldeVio.Contracts.ALRIDEX.Configurations;
using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Contracts.ALRIDEX.Model.Orders;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.MediaDb;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    /// <summary>
    /// Builds the kitchen-screen OrdersInfo from one order-feed XML document. Held-order images are
    /// cached in a static dictionary, so every instance in the process shares and prunes the same
    /// cache.
    /// </summary>
    public class OrdersInfoFactory
    {
        // We need to keep recieved background images since held orders might contain empty background images.
        private static Dictionary<string, string> _backgroundImages = new Dictionary<string, string>();
        
        private static readonly XName OrdersTag = "Orders";
        private static readonly XName ColoredHighlightTag = "ColoredHighLight";

        private static readonly XName RemPodTag = "remPod";
        private static readonly XName ItemTag = "Item";
        private static readonly XName PpgTag = "PPG";

        private static readonly XName GroupTag = "group";
        private static readonly XName MainColorTag = "MainColor";
        private static readonly XName ValueTag = "value";
        private static readonly XName GradientOverlayColorTag = "GradientOverlayColor";
        private static readonly XName GradientAngleTag = "GradientAngle";

        private const string GrillTypeDescription = "Grill";
        private const string UnservedOrdersTag = "UnservedOrders";
        private const string ServedOrdersTag = "ServedOrders";
        private const string HeldOrdersTag = "HeldOrders";
        
        private const string OrderElementPath = "./{0}/Order";
        private const string SummaryItemElementPath = "./SummaryOrders/Order/Item";
        private const string BunBufferOrdersElementPath = "./BunBufferOrders/Order";
        
        private const string UnservedOrdersQtyAttribute = "string(./{0}/@qty)";

        private readonly Config _config;
        private readonly ConfigData _configData;
        private readonly IHttpMediaDb _httpMediaDb;
        
        /// <summary>
        /// Creates a factory for creating <see cref="OrdersInfo"/>s with the specified <paramref name="configData"/>.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        public OrdersInfoFactory(ConfigData configData)
        {
            // This constructor leaves _config and _httpMediaDb unset, so summary items with a
            // grillType attribute need the three-argument constructor.
            _configData = configData;
        }
        
        /// <summary>
        /// Creates a factory for creating <see cref="OrdersInfo"/>s with the specified <paramref name="configData"/> and other parameters.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="httpMediaDb">An <see cref="IHttpMediaDb"/> instance.</param>
        public OrdersInfoFactory(ConfigData configData, Config config, IHttpMediaDb httpMediaDb) : this(configData)
        {
            _config = config;
            _httpMediaDb = httpMediaDb;
        }
        
        /// <summary>
        /// Sets the background image in the internal cache to prevent it from disappearing, for a certain order.
        /// </summary>
        /// <param name="orderKey">The order key.</param>
        /// <param name="imageBase64">The background image as Base64 string.</param>
        public static void StoreBackgroundImage(string orderKey, string imageBase64)
        {
            // Overwrites any earlier image for the same key. Entries survive only while a later
            // CreateNew still sees that order key.
            _backgroundImages[orderKey] = imageBase64;
        }

		/// <summary>
        /// Creates a new <see cref="OrdersInfo"/> based on the sepcified <paramref name="xml"/>.
        /// </summary>
        /// <param name="xml">The XML to load from.</param>
        /// <returns>The <see cref="OrdersInfo"/>.</returns>
        public OrdersInfo CreateNew(XElement xml)
        {
            var ordersInfo = new OrdersInfo();

            // Only the direct Orders child is read. Without it the result is an empty OrdersInfo
            // with no highlights, bun-buffer or summary data.
            var ordersElement = xml.Element(OrdersTag);

            if (ordersElement == null)
                return ordersInfo;

            
            ordersInfo.Parse(ordersElement);

            // First, get all the ColoredHighLights
            var coloredHighlights = new List<ColoredHighlight>();

            // ColoredHighlight elements are read from the root, beside Orders rather than inside
            // it.
            var coloredHighlightElements = xml.Elements(ColoredHighlightTag).ToList();

            if (coloredHighlightElements.Any())
                coloredHighlights = ParseColoredHighlights(coloredHighlightElements).ToList();

            coloredHighlights.ForEach(ordersInfo.AddColoredHighlight);

	        // Then, parse unserved, served and held orders. Passing coloredHighlights with them 
	        // because we need to bind display groups while parsing each Order
			int unservedOrdersQuantity;
			// The highlights must be known before any order is parsed, because each item binds its
			// display group during parsing.
			ordersInfo.AddOrders(ParseUnservedOrders(ordersElement, coloredHighlights, out unservedOrdersQuantity));
            ordersInfo.UnservedOrdersQuantity = unservedOrdersQuantity;

            // The selected recall key is read from ordersInfo after it has parsed the Orders
            // element and taken the unserved orders, so it must come before the served orders are
            // added.
            ordersInfo.AddOrders(ParseServedOrders(
	            ordersElement,
	            coloredHighlights,
	            ordersInfo.GetCurrentSelectedRecallOrderKey()));
			
			ordersInfo.AddOrders(ParseHeldOrders(ordersElement, coloredHighlights));
           
            // Set parent display groups
            SetItemsParentDefinitions(ordersInfo);

		    // Recycle background images
		    RecycleStoredHeldBackgroundImages(ordersInfo.Orders);

            // MarkMultiOrders if CellContent.GroupMultiOrder is true
            if (_configData.CellContent.GroupMultiOrder)
            {
                ordersInfo.MarkMultiOrders();
            }
            
            var bunBufferOrders = ParseBunBufferOrders(ordersElement);
            ordersInfo.SetBunBufferOrders(bunBufferOrders);

            var summaryGroups = ParseSummaryGroups(ordersElement);
            ordersInfo.SetSummaryGroups(summaryGroups);

            if (_configData.MultipleSides.Enabled)
                ordersInfo.SetMultipleSides(_configData.MultipleSides.Sides);

            return ordersInfo;
        }

        /// <summary>
        /// Sets the item's parent display group definition from the diplay group of the previous item on the order if available.
        /// If there is no such order since the item is a parent, it keeps the self defined display group if available.
        /// </summary>
        /// <param name="ordersInfo">The orders info.</param>
        private static void SetItemsParentDefinitions(OrdersInfo ordersInfo)
        {
            ordersInfo.Orders.ToList().ForEach(order =>
            {
                var orderItems = order.Items.ToArray();
                int? displayGroupNumberForLastLevelZeroItem = null;

                for (var i = 0; i < orderItems.Length; i++)
                {
                    OrderItem previousItem = null;
                    OrderItem nextItem = null;

                    var orderItem = orderItems[i];

                    if (i > 0)
                    {
                        previousItem = orderItems[i - 1];
                    }

                    if (i < orderItems.Length - 1)
                    {
                        nextItem = orderItems[i + 1];
                    }

                    if (previousItem != null)
                    {
                        if (orderItem.IsGrill)
                        {
                            orderItem.DisplayGroup = previousItem.DisplayGroup;
                        }

	                    orderItem.PreviousItemDisplayGroupNumber = previousItem.DisplayGroupNumber;
						orderItem.PreviousItemHasDisplayGroup = previousItem.DisplayGroup != null;
                        orderItem.PreviousItemLevel = previousItem.Level;
                        
                        orderItem.HasPreviousItem = true;
                        // MarginLevel is the item's own Level except for the first item, which is
                        // always 0. Only margin-0 items update the last level-zero group number.
                        // For example, if items have levels 0, 1, 0, their margins are 0, 1, 0,
                        // and the third item sees the first item's group number.
                        orderItem.MarginLevel = orderItem.Level;
                    }
                    else
                    {
                        orderItem.MarginLevel = 0;
                    }

                    if (nextItem != null)
                    {
	                    orderItem.NextItemDisplayGroupNumber = nextItem.DisplayGroupNumber;
						orderItem.NextItemHasDisplayGroup = nextItem.DisplayGroup != null;
                        orderItem.NextItemLevel = nextItem.Level;

                        orderItem.HasNextItem = true;
                    }
                    
                    if (displayGroupNumberForLastLevelZeroItem.HasValue)
                    {
                        // Set before the current item can replace it, so a level-zero item holds
                        // the group of the previous level-zero item, not its own.
                        orderItem.LastLevelZeroItemDisplayGroupNumber = displayGroupNumberForLastLevelZeroItem.Value;
                    }
                    
                    if (orderItem.MarginLevel == 0)
                    {
                        displayGroupNumberForLastLevelZeroItem = orderItem.DisplayGroupNumber;
                    }
               }
            });
        }

        /// <summary>
        /// Parses <see cref="Order"/>s from <paramref name="ordersElement"/> with the display group definitions of <paramref name="coloredHighlights"/>.
        /// </summary>
        /// <param name="ordersElement">The parent element that contains the unserved orders.</param>
        /// <param name="coloredHighlights">The collection of display groups.</param>
        /// <param name="quantity">Out parameter holding the unserved orders quantity.</param>
        /// <returns>The collection for parsed orders.</returns>
        private IEnumerable<Order> ParseUnservedOrders(XElement ordersElement, IList<ColoredHighlight> coloredHighlights, out int quantity)
        {
            // XPath string() yields "" when the attribute is missing, and that counts as 0. A
            // value that is not a number makes Convert.ToInt32 throw FormatException.
            var stringQuantity = ordersElement.XPathEvaluate(UnservedOrdersQtyAttribute.Fmt(UnservedOrdersTag)) as string;
            quantity = string.IsNullOrWhiteSpace(stringQuantity) ? 0 : Convert.ToInt32(stringQuantity);

            return ParseOrders(ordersElement, coloredHighlights, UnservedOrdersTag);
        }

        /// <summary>
        /// Parses <see cref="Order"/>s from <paramref name="ordersElement"/> with the display group definitions of <paramref name="coloredHighlights"/>.
        /// </summary>
        /// <param name="ordersElement">The parent element that contains the served orders.</param>
        /// <param name="coloredHighlights">The collection of display groups.</param>
        /// <param name="selectedRecallOrder">The recall order that is selected.</param>
        /// <returns>The collection for parsed orders.</returns>
        private IEnumerable<Order> ParseServedOrders(XElement ordersElement, IList<ColoredHighlight> coloredHighlights, string selectedRecallOrder)
        {
            var orders = ParseOrders(ordersElement, coloredHighlights, ServedOrdersTag).ToList();

            // Mark served orders as recall and flag the selected one
            orders.ForEach(o =>
            {
                o.Status.IsRecall = true;

                if (o.OrderKey == selectedRecallOrder)
                {
                    // An exact, case-sensitive key match. A null selected key marks nothing as
                    // selected.
                    o.Status.IsRecallSelected = true;
                }
            });

            return orders;
        }
        
        /// <summary>
        /// Parses <see cref="Order"/>s from <paramref name="ordersElement"/> with the display group definitions of <paramref name="coloredHighlights"/>.
        /// </summary>
        /// <param name="ordersElement">The parent element that contains the held orders.</param>
        /// <param name="coloredHighlights">The collection of display groups.</param>
        /// <returns>The collection for parsed orders.</returns>
        private IEnumerable<Order> ParseHeldOrders(XElement ordersElement, IList<ColoredHighlight> coloredHighlights)
        {
            var orders = ParseOrders(ordersElement, coloredHighlights, HeldOrdersTag).ToList();

            // Mark held orders and reset their images
            orders.ForEach(order =>
            {
                order.Status.IsHeld = true;
                // The feed's image for held orders is discarded. Only images stored through
                // StoreBackgroundImage are shown.
                order.HeldOrderCarImage = null;
            });

            // Set images
            orders
                .Where(order => _backgroundImages.ContainsKey(order.OrderKey))
                .ToList()
                .ForEach(order => order.HeldOrderCarImage = _backgroundImages[order.OrderKey]);

            return orders;
        }
        
        /// <summary>
        /// Parses <see cref="Order"/>s from the <paramref name="ordersXml"/> with the display group definitions of <paramref name="displayGroups"/> .
        /// </summary>
        /// <param name="ordersXml">The root XML element to parse the orders from.</param>
        /// <param name="displayGroups">The collection of display groups.</param>
        /// <param name="ordersElementName">The name of the orders elements (Unserved, served, held).</param>
        /// <returns>The collection for parsed orders.</returns>
        private IEnumerable<Order> ParseOrders(XElement ordersXml, IList<ColoredHighlight> displayGroups,
            string ordersElementName)
        {
            // Selects only the Order children of the named wrapper, for example
            // "./HeldOrders/Order". If the wrapper is missing, the result is empty.
            var orderElements = ordersXml.XPathSelectElements(OrderElementPath.Fmt(ordersElementName)).ToList();

            if (!orderElements.Any())
                return Enumerable.Empty<Order>();

            var orders = new List<Order>();

            // Parse orders
            orderElements.ForEach(orderElement =>
            {
                var order = new Order();
                order.Parse(orderElement);

                order.PodImage = _configData.CellHeader.GetPodImage(order.Pod);
                
                // Falls back to the remPod attribute when the pod gives no image. A missing
                // attribute is looked up as "".
                if (string.IsNullOrWhiteSpace(order.PodImage))
                {
                    var remPodString = orderElement.GetAttribute(RemPodTag, "");
                    order.PodImage = _configData.CellHeader.GetPodImage(remPodString);
                }
                
                var itemElements = orderElement.Elements(ItemTag).ToList();

                // Parse order items
                if (itemElements.Any())
                {
                    order.AddItems(ParseItems(itemElements, displayGroups));
                }

                orders.Add(order);
            });

            return orders;
        }

        /// <summary>
        /// Parses <see cref="BunBufferOrder"/>s from the <paramref name="ordersElement"/>.
        /// </summary>
        /// <param name="ordersElement">The parent element that contains the BunBufferOrder elements.</param>
        /// <returns>The collection for parsed BunBufferOrders.</returns>
        private static IEnumerable<BunBufferOrder> ParseBunBufferOrders(XElement ordersElement)
        {
            var bunBufferOrdersElements = ordersElement.XPathSelectElements(BunBufferOrdersElementPath).ToList();

            if (!bunBufferOrdersElements.Any())
                return Enumerable.Empty<BunBufferOrder>();

            var bunBufferOrders = new List<BunBufferOrder>();

            // Parse orders
            bunBufferOrdersElements.ForEach(el =>
            {
                var bunBufferOrder = new BunBufferOrder();
                bunBufferOrder.Parse(el);

                var itemElements = el.Elements(ItemTag).ToList();

                itemElements.ForEach(itemEl =>
                {
                    var bunBufferOrderItem = new BunBufferOrderItem();
                    bunBufferOrderItem.Parse(itemEl);
                    bunBufferOrder.AddItem(bunBufferOrderItem);
                });

                bunBufferOrders.Add(bunBufferOrder);
            });

            return bunBufferOrders;
        }

        /// <summary>
        /// Parses <see cref="SummaryGroup"/>s from the <paramref name="ordersElement"/>.
        /// </summary>
        /// <param name="ordersElement">The parent element that contains the SummaryOrder elements.</param>
        /// <returns>The collection for parsed SummaryGroups.</returns>
        private IEnumerable<SummaryGroup> ParseSummaryGroups(XElement ordersElement)
        {
            // When the summary shows in neither place, parsing is skipped entirely.
            if (!_configData.Summary.DisplayOnStatusBar && !_configData.Summary.DisplayOnCellArea)
                return Enumerable.Empty<SummaryGroup>();

            var summaryItemElements = ordersElement.XPathSelectElements(SummaryItemElementPath).ToList();

            if (!summaryItemElements.Any())
                return Enumerable.Empty<SummaryGroup>();

            var summaryGroups = new List<SummaryGroup>();

            var summaryItems = ParseSummaryItems(summaryItemElements);

            summaryItems
                .Where(item => item.IsGroup || (item.IsItem && item.GroupCode == 0) || item.IsGrill)
                .ToList()
                .ForEach(item =>
                {
                    if (item.IsGrill)
                    {
                        // A grill attaches to the last item of the most recent group. A grill that
                        // comes before any group, or after a group with no items, is dropped
                        // silently.
                        var lastSummaryGroup = summaryGroups?.LastOrDefault();
                        var lastSummaryItem = lastSummaryGroup?.Items.LastOrDefault();
                        
                        lastSummaryItem?.SubItems?.Add(item);
                    }
                    else
                    {
                        var summaryGroup = new SummaryGroup();
                            
                        if (item.IsGroup)
                        {
                            summaryGroup.Name = item.ShortName;
                            // Collects every item with the same GroupCode from the whole list, not
                            // just the ones after the header, so two headers with the same code
                            // both get all of those items.
                            summaryGroup.SetSummaryItems(summaryItems.Where(i => i.GroupCode == item.GroupCode && i.IsItem));
                        }
                        else
                        {
                            summaryGroup.Name = item.Name;
                            summaryGroup.AddSummaryitem(item);
                        }

                        summaryGroups.Add(summaryGroup);
                    }
                });

            return summaryGroups;
        }

        private List<SummaryItem> ParseSummaryItems(List<XElement> summaryItemElements)
        {
            var summaryItems = new List<SummaryItem>();
            summaryItemElements.ForEach(summaryItemElement =>
            {
                var summaryItem = new SummaryItem();
                summaryItem.Parse(summaryItemElement, _configData.ImagesBasePath);
                
                var grillTypeAttribute = summaryItemElement.GetAttribute("grillType", "");
                
                if (!string.IsNullOrWhiteSpace(grillTypeAttribute))
                {
                    // The grill type is lower-cased to form the media name, for example "Beef"
                    // becomes "beefGrillImage". The URL may be null if the media lookup returns
                    // null.
                    var grillImageName = $"{grillTypeAttribute.ToLower()}GrillImage";
                    summaryItem.GrillType = _httpMediaDb.GetMediaUrl(grillImageName, _config.Locale.Value)?.ToString();
                }

                summaryItems.Add(summaryItem);
            });

            return summaryItems;
        }

        /// <summary>
        /// Parses <see cref="OrderItem"/>s from <paramref name="itemElements"/> with the display group definitions of <paramref name="displayGroups"/>.
        /// </summary>
        /// <param name="itemElements">The parent element that contains the OrderItem elements.</param>
        /// <param name="displayGroups">The collection of display groups.</param>
        /// <returns>The collection for parsed OrderItems.</returns>
        private IEnumerable<OrderItem> ParseItems(List<XElement> itemElements, IList<ColoredHighlight> displayGroups)
        {
            var items = new List<OrderItem>();
            var isGrillInProgress = false;

            itemElements.ForEach(itemElement =>
            {
                var orderItem = new OrderItem();
                orderItem.Parse(itemElement, displayGroups);

                //if this is an actual item, then get and store whether only the child grill is still working
                if (orderItem.Type == "Item")
                {
                    isGrillInProgress = orderItem.IsGrillInProgress;
                }
                else if (orderItem.Type == GrillTypeDescription)
                {
                    orderItem.IsGrillInProgress = isGrillInProgress;
                }

                var ppgAttribute = itemElement.GetAttribute(PpgTag, "");
                orderItem.PpgImage = _configData.CellContent.GetPpgImage(ppgAttribute);
                
                items.Add(orderItem);
            });

            // Must run after all items are parsed, because it looks up level-zero items by
            // position in the full list.
            CheckVoidedItems(items);

            return items;
        }
        
        /// <summary>
        /// Checks for voided and items and also grills if any on the items list
        /// and marks the items as voided as required.
        /// </summary>
        /// <param name="items">Items list to check the voided items in it.</param>
        private void CheckVoidedItems(List<OrderItem> items)
        {
            // Each level-zero item owns the items that follow it up to the next level-zero item.
            // Items before the first level-zero item are never visited.
            var levelZeroItems = items.Where(i => i.Level == 0).ToList();

            for (var levelZeroItemIndex = 0; levelZeroItemIndex < levelZeroItems.Count; levelZeroItemIndex++)
            {
                // IndexOf uses OrderItem equality. If two entries compare equal, the first one's
                // index is used.
                var itemIndex = items.IndexOf(levelZeroItems[levelZeroItemIndex]);

                var endIndex = levelZeroItemIndex + 1 == levelZeroItems.Count
                    ? items.Count
                    : items.IndexOf(levelZeroItems[levelZeroItemIndex + 1]);

                var subItems = items.Skip(itemIndex + 1).Take(endIndex - (itemIndex + 1)).ToList();

                subItems.ForEach(subItem =>
                {
                    // The children's void flag is always replaced by the parent's, so a child the
                    // feed marks as void is unvoided when its parent is not.
                    subItem.IsVoid = items[itemIndex].IsVoid;

                    if (subItem.Type == GrillTypeDescription)
                        subItem.ModifierImage =
                            _configData.CellOrderItem.GetGrillImage(subItem.GrillType, subItem.IsVoid);
                });
            }
        }

        private static IEnumerable<ColoredHighlight> ParseColoredHighlights(IEnumerable<XElement> coloredHighlightElements)
        {
            // Evaluated lazily. CreateNew materialises it with ToList, so each highlight is built
            // only once.
            return coloredHighlightElements.Select(el =>
            {
                var cch = new ColoredHighlight
                    {
                        Group = el.GetAttribute(GroupTag, 0),
                    };

                var mainColor = el.Element(MainColorTag);

                if (mainColor != null)
                {
                    // "#000" is used only when the element exists but has no value attribute. If
                    // the element is missing, the property keeps its default.
                    cch.MainColor = mainColor.GetAttribute(ValueTag, "#000");
                }

                var gradientOverlayColor = el.Element(GradientOverlayColorTag);

                if (gradientOverlayColor != null)
                {
                    cch.GradientOverlayColor = gradientOverlayColor.GetAttribute(ValueTag, "#000");
                }

                var gradientAngle = el.Element(GradientAngleTag);

                if (gradientAngle != null)
                {
                    cch.GradientAngle = gradientAngle.GetAttribute(ValueTag, 0);
                }
                
                return cch;
            });
        }

        /// <summary>
        /// Deletes no more needed background images.
        /// </summary>
        /// <param name="orders">The current orders.</param>
        private static void RecycleStoredHeldBackgroundImages(IEnumerable<Order> orders)
        {
            // Replaces the dictionary instead of removing entries in place. The check is a linear
            // Any over the orders for each cached key.
            _backgroundImages = _backgroundImages
                .Where(image => orders.Any(order => order.OrderKey == image.Key))
                .ToDictionary(image => image.Key, image => image.Value);
        }
    }
}
