/*
 * Holds tab-alert data parsed from one element: sale type, status, an optional start time and a
 * list of tabs. Parse rebuilds the tab list from every "tab" child element. StartTime is only
 * changed when a Time child element is present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class TabAlertInformation
    {
        private static readonly XName SaleTypeTag = "saleType";
        private static readonly XName StatusTag = "status";
        private static readonly XName TimeTag = "Time";
        private static readonly XName StartTag = "start";
        private static readonly XName NameTag = "tab";

        private readonly List<Tab> _tabs;

        public TabAlertInformation()
        {
            _tabs = new List<Tab>();
        }

        public string SaleType { get; set; }

        public string Status { get; set; }

        public string StartTime { get; set; }
        public IEnumerable<Tab> Tabs => _tabs;

        public void Parse(XElement tabAlertInformationElement)
        {
            // Clearing first means each Parse replaces the tab list instead of adding to it.
            _tabs.Clear();

            SaleType = tabAlertInformationElement.GetAttribute(SaleTypeTag);
            Status = tabAlertInformationElement.GetAttribute(StatusTag);

            var timeEl = tabAlertInformationElement.Element(TimeTag);
            // Without a Time child, StartTime keeps its previous value rather than being reset.
            if(timeEl != null)
            {
                StartTime = timeEl.GetAttribute(StartTag, (string)null);
            }

            // Each tab child becomes a new Tab parsed on its own; AddRange below enumerates this
            // lazy sequence at once.
            var insideTabs = tabAlertInformationElement.Elements(NameTag).Select(tabElement =>
            {
                var tab = new Tab();
                tab.Parse(tabElement);
                return tab;
            });

            _tabs.AddRange(insideTabs);
        }
    }
}
