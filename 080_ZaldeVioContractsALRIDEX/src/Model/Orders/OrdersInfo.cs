/*
 * Collects everything about an order list: the orders themselves, colored highlights, summary
 * groups, bun-buffer orders, tab alerts, parking information and several selected-order keys.
 * Parse reads only attributes and the tab-alert child of the orders element. It clears orders and
 * highlights but does not create any orders. Callers add orders and highlights through AddOrders
 * and AddColoredHighlight after Parse, because a later Parse would clear them. MarkMultiOrders and
 * SetMultipleSides act on whatever orders have been added, so they belong after AddOrders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.ALRIDEX.Model.Configuration;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class OrdersInfo
    {
        static readonly XName RecallSelectedTag = "recallSelected";
        static readonly XName TabAlertInformationTag = "TabAlertInformation";
        static readonly XName RecallShiftTag = "recallShift";
        static readonly XName SelectedOrderKeyTag = "selected";
        static readonly XName RunnerSelectedOrderKeyTag = "runnerSelected";
        static readonly XName BunBufferSelectedOrderKeyTag = "bunbufferSelected";
        
        private readonly List<Order> _orders;

        private readonly List<ColoredHighlight> _coloredHighlights;

        private readonly List<SummaryGroup> _summaryGroups;
        private readonly List<BunBufferOrder> _bunBufferOrders;
        /// <summary>
        /// Exposed only through GetCurrentSelectedRecallOrderKey and changed only by Parse;
        /// SetSelected leaves it alone.
        /// </summary>
        private string _recallSelectedOrderKey;

        public OrdersInfo()
        {
            _orders = new List<Order>();
            _coloredHighlights = new List<ColoredHighlight>();
            _summaryGroups = new List<SummaryGroup>();
            _bunBufferOrders = new List<BunBufferOrder>();
            TabAlertInformation = new TabAlertInformation();
            ParkingLocationInformation = new ParkingLocationInformation();
        }

        public IEnumerable<ColoredHighlight> ColoredHighlights => _coloredHighlights;

        public IEnumerable<Order> Orders => _orders;

        public IEnumerable<SummaryGroup> SummaryGroups => _summaryGroups;

        public IEnumerable<BunBufferOrder> BunBufferOrders => _bunBufferOrders;

        public TabAlertInformation TabAlertInformation { get; private set; }

        public int UnservedOrdersQuantity { get; set; }

        public int RecallShift { get; set; }

        public string SelectedOrderKey { get; private set; }

        public string RunnerSelectedOrderKey { get; private set; }

        public string BunBufferSelectedOrderKey { get; private set; }

        public ParkingLocationInformation ParkingLocationInformation { get; private set; }

        public void Parse(XElement ordersElement)
        {
            // Summary groups and bun-buffer orders are not cleared here; they keep their values
            // until their own setters replace them.
            _orders.Clear();
            _coloredHighlights.Clear();

            _recallSelectedOrderKey = ordersElement.GetAttribute(RecallSelectedTag);
            RecallShift = ordersElement.GetAttribute(RecallShiftTag, 0);
            // string.Empty is passed as the default here, while the recall key above is read
            // without one.
            SelectedOrderKey = ordersElement.GetAttribute(SelectedOrderKeyTag, string.Empty);
            RunnerSelectedOrderKey = ordersElement.GetAttribute(RunnerSelectedOrderKeyTag, string.Empty);
            BunBufferSelectedOrderKey = ordersElement.GetAttribute(BunBufferSelectedOrderKeyTag, string.Empty);
            var tabAlertInfoElement = ordersElement.Element(TabAlertInformationTag);
            // Without a TabAlertInformation child, the existing object keeps whatever it held from
            // an earlier parse.
            if(tabAlertInfoElement != null)
            {
                TabAlertInformation.Parse(tabAlertInfoElement);
            }
            // Reads the parking attributes from the orders element itself, not from a child
            // element.
            ParkingLocationInformation.Parse(ordersElement);
        }

        public void AddOrders(IEnumerable<Order> orders)
        {
            // Appends without checking for duplicates, so adding the same orders twice lists them
            // twice.
            _orders.AddRange(orders);

        }

        public void AddColoredHighlight(ColoredHighlight coloredHighlight)
        {
            _coloredHighlights.Add(coloredHighlight);
        }

        public void SetBunBufferOrders(IEnumerable<BunBufferOrder> bunBufferOrders)
        {
            _bunBufferOrders.Clear();
            _bunBufferOrders.AddRange(bunBufferOrders);
        }

        public void SetSummaryGroups(IEnumerable<SummaryGroup> summaryGroups)
        {
            _summaryGroups.Clear();
            _summaryGroups.AddRange(summaryGroups);
        }

        public string GetCurrentSelectedRecallOrderKey() => _recallSelectedOrderKey;

        public void MarkMultiOrders()
        {
            // Orders are grouped by Major + Pod, and only keys with more than one order go on.
            // GroupBy keeps the list order, so First below is the earliest-added order of each
            // group.
            _orders.GroupBy(o => o.Major + o.Pod).Where(g => g.Count() > 1).ToList()
                .ForEach(group =>
                {
                    var orders = group.ToList();
                    if (orders == null || orders.Count == 0)
                    {
                        return;
                    }

                    var firstMinor = orders.First().Minor;
                    // Minor values are compared ignoring case under the current culture. For
                    // example, minors "A", "a" and "B" mark the group, while "A" and "a" alone
                    // leave it untouched.
                    if (orders.Any(g => !string.Equals(g.Minor, firstMinor, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // Computed before the loop below overwrites the flags; otherwise every
                        // order would already read false.
                        var canBeSelected = orders.All(order => order.Status.CanBeSelected);
                        var canBeRunnerSelected = orders.All(order => order.Status.CanBeRunnerSelected);

                        orders.ForEach(order =>
                        {
                            order.Status.CanBeSelected = false;
                            order.Status.CanBeRunnerSelected = false;
                            order.Status.IsMultiOrder = true;
                        });

                        // If every order in the group was selectable, only the first stays
                        // selectable; one non-selectable order leaves the whole group
                        // unselectable.
                        if (canBeSelected)
                        {
                            orders.First().Status.CanBeSelected = true;
                        }

                        if (canBeRunnerSelected)
                        {
                            orders.First().Status.CanBeRunnerSelected = true;
                        }
                    }
                });
        }

        public void SetMultipleSides(IEnumerable<MultipleSideConfig> sides)
        {
            // Each order receives the same side configurations through its SetMultipleSides.
            _orders.Each(order => order.SetMultipleSides(sides));
        }

        public void SetSelected(string selectedOrder, string runnerSelectedOrder, string bunBufferSelectedOrder, string recallShift)
        {
            SelectedOrderKey = selectedOrder;
            RunnerSelectedOrderKey = runnerSelectedOrder;
            BunBufferSelectedOrderKey = bunBufferSelectedOrder;

            // A recallShift that is not an integer, such as null or "x", leaves RecallShift at its
            // previous value instead of resetting it.
            if (int.TryParse(recallShift, out var recallShitInt))
            {
                RecallShift = recallShitInt;
            }
        }
    }
}
